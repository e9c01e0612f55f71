/*
 * Lets an effect invalidate one input's rectangle by passing the effect, the input index and the
 * rectangle to the device context.
 */
namespace PaintDotNet.Direct2D1;

internal static class EffectExtensions
{
    public static void InvalidateInputRectangle(this IEffect effect, IDeviceContext deviceContext, int input, Rendering.RectFloat inputRect)
    {
        deviceContext.InvalidateEffectInputRectangle(effect, input, inputRect);
    }
}
