using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// The program's tab control: a TabControl whose tab tooltips follow the light or dark theme
/// (TabControlToolTipThemingHelper).
/// </summary>
internal class PdnTabControl
    : TabControl
{
    public PdnTabControl()
    {
        TabControlToolTipThemingHelper.Initialize(this);
    }
}
