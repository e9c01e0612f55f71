/*
 * Hit-test codes whose values follow the Win32 WM_NCHITTEST HT* constants, including the negative
 * Error and Transparent codes.
 */
namespace PaintDotNet.Input
{
    internal enum HitTestResult
    {
        Border = 18,

        Bottom = 15,
        BottomLeft = 16,
        BottomRight = 17,
        Caption = 2,
        Client = 1,
        Close = 20,

        Error = -2,

        GrowBox = 4,
        Help = 21,
        HorizontalScroll = 6,

        Left = 10,

        Menu = 5,
        MaxButton = 9,

        MinButton = 8,

        Nowhere = 0,

        /// <summary>
        /// Reduce, Size and Zoom are aliases, so a value such as 8 may print as either MinButton or
        /// Reduce when converted to a string.
        /// </summary>
        Reduce = MinButton,
        Right = 11,

        Size = GrowBox,

        SystemMenu = 3,

        Top = 12,
        TopLeft = 13,
        TopRight = 14,
        Transparent = -1,

        VerticalScroll = 7,

        Zoom = MaxButton,
    }
}
