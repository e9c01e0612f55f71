namespace PaintDotNet.Gdi;

/// <summary>
/// Which monitor MonitorFromWindow gives for a window that touches none: the values are the
/// MONITOR_DEFAULTTO* flags of winuser.h. <see cref="Nearest"/> is the shorter name that the
/// DXGI helpers use for <see cref="DefaultToNearest"/>.
/// </summary>
public enum GdiMonitorFromWindowOption
{
    DefaultToNull = 0,
    DefaultToPrimary = 1,
    DefaultToNearest = 2,
    Nearest = DefaultToNearest,
}
