namespace PaintDotNet.SystemLayer
{
    /// <summary>
    /// The GetSystemMetrics indices (SM_* of winuser.h) that the program reads.
    /// </summary>
    internal enum NativeSystemMetric
    {
        CaptionHeight = 4, // SM_CYCAPTION
        BorderWidth = 5, // SM_CXBORDER
        BorderHeight = 6, // SM_CYBORDER
        FixedFrameWidth = 7, // SM_CXFIXEDFRAME
        FixedFrameHeight = 8, // SM_CYFIXEDFRAME
        MenuHeight = 15, // SM_CYMENU
        SizeFrameWidth = 32, // SM_CXSIZEFRAME
        SizeFrameHeight = 33, // SM_CYSIZEFRAME
        SmallIconWidth = 49, // SM_CXSMICON
        SmallIconHeight = 50, // SM_CYSMICON
        SmallCaptionHeight = 51, // SM_CYSMCAPTION
        PaddedBorderExtent = 92, // SM_CXPADDEDBORDER
        RemoteSession = 0x1000, // SM_REMOTESESSION
    }
}
