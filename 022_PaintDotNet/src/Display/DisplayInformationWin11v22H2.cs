using PaintDotNet.Gdi;

namespace PaintDotNet.Display
{
    /// <summary>
    /// Stand-in: on Windows 11 22H2 and later the display's advanced colour kind would come from
    /// the WinRT display information of the monitor (Windows.Graphics.Display), which is not
    /// wired up here; this reads it through DXGI as the Windows 10 path does, so HDR is told from
    /// standard range but wide colour gamut is not.
    /// </summary>
    internal sealed class DisplayInformationWin11v22H2
        : DisplayInformationWin10
    {
        public DisplayInformationWin11v22H2(GdiMonitor monitor)
            : base(monitor)
        {
        }
    }
}
