/*
 * Builds Direct2D effect images as post-processing steps, and chains two steps into one. Each
 * delegate takes the device context and an input image, wires the image into a new effect, and
 * returns that effect as the output image.
 */
namespace PaintDotNet.Direct2D1;

using System;
using Direct2D1.Effects;

/// <summary>
/// Provides factory methods for <see cref="Func{T,TResult}"/>s that perform common post-processing steps.
/// </summary>
internal static class PostProcessImageFactory
{
    public static readonly Func<IDeviceContext, IDeviceImage, IDeviceImage> UnPremultiply = ((deviceContext, image) =>
    {
        Premultiply effect = new(deviceContext);
        effect.Properties.Input.Set(image, isInvalidationSynchronized: true);
        // The Premultiply effect is set to the Straight alpha mode here instead of being left at
        // its default.
        effect.Properties.AlphaMode.SetValue(PremultiplyAlphaMode.Straight);
        return effect;
    });

    public static readonly Func<IDeviceContext, IDeviceImage, IDeviceImage> LinearToSrgbStraight = ((deviceContext, image) =>
    {
        LinearToSrgbEffect effect = new(deviceContext);
        effect.Properties.Input.Set(image, isInvalidationSynchronized: true);
        // Straight mode makes the color conversion treat the input channels as not premultiplied
        // by alpha.
        effect.Properties.AlphaMode.SetValue(LinearToSrgbAlphaMode.Straight);
        return effect;
    });

    public static readonly Func<IDeviceContext, IDeviceImage, IDeviceImage> SrgbToLinearStraight = ((deviceContext, image) =>
    {
        SrgbToLinearEffect effect = new(deviceContext);
        effect.Properties.Input.Set(image, isInvalidationSynchronized: true);
        effect.Properties.AlphaMode.SetValue(SrgbToLinearAlphaMode.Straight);
        return effect;
    });

    public static Func<IDeviceContext, IDeviceImage, IDeviceImage> Combine(
        Func<IDeviceContext, IDeviceImage, IDeviceImage> first,
        Func<IDeviceContext, IDeviceImage, IDeviceImage> second)
    {
        // A null first returns second unchanged, so a chain can start from null and grow by
        // repeated calls.
        if (first is null)
        {
            return second;
        }

        return ((deviceContext, image) =>
        {
            using IDeviceImage intermediate = first(deviceContext, image);
            return second(deviceContext, intermediate);
        });
    }
}
