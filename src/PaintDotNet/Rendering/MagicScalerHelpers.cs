/*
 * Builds a MagicScaler ProcessImageSettings that stretches to an exact width and height, sets
 * blending, hybrid and sharpen options, and copies the optional unsharp mask and interpolation
 * only when they are supplied.
 */
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Rendering;

internal static class MagicScalerHelpers
{
    public static ProcessImageSettings CreateProcessImageSettings(SizeInt32 size, InterpolationSettings? interpolationSettings, GammaMode blendingMode = GammaMode.Companded, HybridScaleMode hybridMode = HybridScaleMode.Off, bool sharpen = false, UnsharpMaskSettings? unsharpMask = null)
    {
        ProcessImageSettings pis = new ProcessImageSettings()
        {
            Width = size.Width,
            Height = size.Height,
            HybridMode = hybridMode,
            BlendingMode = blendingMode,
            ResizeMode = CropScaleMode.Stretch,
            Sharpen = sharpen,
        };

        // When an optional value is null, that property keeps the value a new ProcessImageSettings
        // starts with.
        if (unsharpMask.HasValue)
        {
            pis.UnsharpMask = unsharpMask.Value;
        }

        if (interpolationSettings.HasValue)
        {
            pis.Interpolation = interpolationSettings.Value;
        }

        return pis;
    }
}
