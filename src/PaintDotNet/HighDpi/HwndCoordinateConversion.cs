namespace PaintDotNet.HighDpi
{
    /// <summary>
    /// Direction of conversion between DPI-scaled logical coordinates and physical pixels for a
    /// window.
    /// </summary>
    internal enum HwndCoordinateConversion
    {
        LogicalToPhysical,

        PhysicalToLogical,

        // The older name of the same conversion, as FormEx uses it.
        LogicalPixelsToDevicePixels = LogicalToPhysical,
    }
}
