/*
 * Holds a copy of a TITLEBARINFOEX and exposes the state of the title bar and each caption button.
 * Each value is read from rgstate: index 0 for the bar, indexes 2 to 5 for the buttons, and index
 * 1 is not read.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer;

internal readonly unsafe struct TitleBarInfo
{
    private readonly TerraFX.Interop.Windows.TITLEBARINFOEX data;

    public TitleBarElementState TitleBarState => (TitleBarElementState)this.data.rgstate[0];
    public TitleBarElementState MinimizeButtonState => (TitleBarElementState)this.data.rgstate[2];
    public TitleBarElementState MaximizeButtonState => (TitleBarElementState)this.data.rgstate[3];
    public TitleBarElementState HelpButtonState => (TitleBarElementState)this.data.rgstate[4];
    public TitleBarElementState CloseButtonState => (TitleBarElementState)this.data.rgstate[5];

    internal TitleBarInfo(ref readonly TerraFX.Interop.Windows.TITLEBARINFOEX tbInfoEx)
    {
        this.data = tbInfoEx;
    }
}
