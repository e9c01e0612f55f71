/*
 * Derives the checkerboard's two standard colors from the canvas section's checkerboard brightness
 * setting, passing its value to CheckerboardUtil as a float.
 */
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Settings.App;

internal static class AppSettingsCanvasSectionExtensions
{
    public static (SrgbColor lightened, SrgbColor darkend) GetCheckerboardColors(this AppSettings.CanvasSection settings)
    {
        return CheckerboardUtil.GetStandardColors((float)settings.CheckerboardBrightness.Value);
    }
}
