/*
 * Extension helpers for device effects. One forwards an input-rectangle invalidation to a device
 * context. The other runs a setup delegate on an effect and returns that same effect so it can be
 * configured inline.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    public static class DeviceEffectExtensions
    {
        public static void InvalidateInputRectangle(
            this IDeviceEffect effect,
            IDeviceContext deviceContext,
            int input,
            RectFloat inputRect)
        {
            Validate.IsNotNull(deviceContext, nameof(deviceContext));
            // The device context does the actual invalidation; this only lets the call be written
            // on the effect.
            deviceContext.InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        public static TEffect Initialize<TEffect>(
            this TEffect effect,
            Action<TEffect> initFunction)
            where TEffect : class, IDeviceEffect
        {
            Validate.IsNotNull(initFunction, nameof(initFunction));
            initFunction(effect);
            // The same instance is returned, so creation and setup can be chained in one
            // expression.
            return effect;
        }
    }
}
