using PaintDotNet.Settings.App;
using System.Drawing;

namespace PaintDotNet.VisualStyling;

/// <summary>
/// The colours of the themed (Aero) look in the colour scheme the user chose (the UI section's
/// AeroColorScheme setting; Light until the settings are loaded). Read on every call, so a change
/// of scheme shows at the next paint.
/// </summary>
internal static class AeroColors
{
    public static AeroColorScheme CurrentScheme =>
        AppSettings.IsInitialized
            ? AppSettings.Instance.UI.AeroColorScheme.Value
            : AeroColorScheme.Light;

    public static bool IsDark => CurrentScheme == AeroColorScheme.Dark;

    private static Color ByScheme(Color blue, Color light, Color dark)
    {
        return CurrentScheme switch
        {
            AeroColorScheme.Blue => blue,
            AeroColorScheme.Dark => dark,
            _ => light
        };
    }

    public static Color FormBackColor =>
        ByScheme(Color.FromArgb(235, 241, 250), Color.FromArgb(240, 240, 240), Color.FromArgb(32, 32, 32));

    public static Color FormTextColor =>
        ByScheme(Color.FromArgb(0, 0, 0), Color.FromArgb(0, 0, 0), Color.FromArgb(240, 240, 240));

    public static Color ContentBackColor =>
        ByScheme(Color.FromArgb(255, 255, 255), Color.FromArgb(255, 255, 255), Color.FromArgb(43, 43, 43));

    public static Color BorderOuterColor =>
        ByScheme(Color.FromArgb(142, 167, 199), Color.FromArgb(160, 160, 160), Color.FromArgb(80, 80, 80));

    public static Color SeparatorLineLineColor =>
        ByScheme(Color.FromArgb(188, 204, 225), Color.FromArgb(200, 200, 200), Color.FromArgb(70, 70, 70));

    /// <summary>
    /// The fill of the workspace around the canvas.
    /// </summary>
    public static Color CanvasBackFillColor =>
        ByScheme(Color.FromArgb(200, 214, 232), Color.FromArgb(208, 208, 208), Color.FromArgb(24, 24, 24));

    public static Color DropShadowColor => Color.Black;
}
