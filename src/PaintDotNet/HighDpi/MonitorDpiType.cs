namespace PaintDotNet.HighDpi
{
    /// <summary>
    /// Which DPI of a monitor to read: the values are those of MONITOR_DPI_TYPE
    /// (shellscalingapi.h). Effective is the one to scale the UI by, Angular the one that keeps
    /// the angle of view, Raw the panel's physical density.
    /// </summary>
    public enum MonitorDpiType
    {
        Effective = 0,
        Angular = 1,
        Raw = 2,
    }
}
