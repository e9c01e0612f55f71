using System.Windows.Forms;

namespace PaintDotNet.VisualStyling;

/// <summary>
/// The theme the program's controls are drawn in.
/// </summary>
internal static class ThemeConfig
{
    /// <summary>
    /// Aero where the program draws with visual styles (it enabled them at its start and the
    /// system has them on); Classic otherwise (high contrast, visual styles off).
    /// </summary>
    public static PdnTheme EffectiveTheme => Application.RenderWithVisualStyles ? PdnTheme.Aero : PdnTheme.Classic;
}
