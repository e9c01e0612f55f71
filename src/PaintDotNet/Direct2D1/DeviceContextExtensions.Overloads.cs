using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides extension methods for the <see cref="IDeviceContext"/> type.
/// </summary>
public static partial class DeviceContextExtensions
{
#pragma warning disable CA1062
    /// <summary>
    /// Creates a gradient mesh that is defined by a list of gradient mesh patches.
    /// </summary>
    /// <param name="deviceContext">The device context. The gradient mesh is created from the device-dependent resources on the device context.</param>
    /// <param name="patches">The list of gradient mesh patches that define the mesh.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    /// <returns>The newly created gradient mesh.</returns>
    public static IGradientMesh CreateGradientMesh(
        this IDeviceContext deviceContext,
        IReadOnlyList<GradientMeshPatch> patches)
    {
        // The adapter only lives through the call, so the device context must copy the patches
        // before returning.
        using var patchList = patches.GetSpanAdapter();
        return deviceContext.CreateGradientMesh(patchList);
    }

    /// <summary>
    /// Creates a gradient stop collection that specifies gamma and extend mode. The collection is
    /// resource that is specific to the device context's device.
    /// </summary>
    /// <param name="deviceContext">The device context.</param>
    /// <param name="gradientStops">The gradient stops.</param>
    /// <param name="colorInterpolationGamma">The color space in which the color interpolation occurs during gradient rendering.</param>
    /// <param name="extendMode">The behavior of the gradient outside the normalized gradient offset range of 0.0f to 1.0f.</param>
    /// <returns>A new instance of <see cref="IGradientStopCollection"/>.</returns>
    /// <exception cref="ArgumentException">The stops are in an incorrect order.</exception>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IGradientStopCollection CreateGradientStopCollection(
        this IDeviceContext deviceContext,
        IReadOnlyList<GradientStop> gradientStops,
        GradientStopGamma colorInterpolationGamma = GradientStopGamma.Srgb,
        ExtendMode extendMode = ExtendMode.Clamp)
    {
        // The stops are only readable for the duration of the call; order is checked by the device
        // context.
        using var gradientStopsAdapter = gradientStops.GetSpanAdapter();
        return deviceContext.CreateGradientStopCollection(
            gradientStopsAdapter,
            colorInterpolationGamma,
            extendMode);
    }

    /// <summary>
    /// Creates a gradient stop collection that specifies color spaces, buffer precision, extend mode, and color interpolation mode. The collection is a
    /// resource that is specific to the device context's device.
    /// </summary>
    /// <param name="deviceContext">The device context.</param>
    /// <param name="straightAlphaGradientStops">The gradient stops. Color alpha values are unpremultiplied.</param>
    /// <param name="preInterpolationSpace">The color space in which the color is specified as a gradient stop.</param>
    /// <param name="postInterpolationSpace">The color space in which the color interpolation occurs during gradient rendering.</param>
    /// <param name="bufferPrecision">The buffer precision with which the gradient stops are converted.</param>
    /// <param name="extendMode">The behavior of the gradient outside the normalized gradient offset range of 0.0f to 1.0f.</param>
    /// <param name="colorInterpolationMode">
    /// The color interpolation mode of the resulting collection for rendering.
    /// If <see cref="ColorInterpolationMode.Premultiplied"/>, interpolation is premultiplied by alpha and the resulting rendered colors will
    /// be premultiplied.
    /// If <see cref="ColorInterpolationMode.Straight"/>, interpolation is unpremultiplied by alpha and the resulting rendered colors will be
    /// unpremultiplied.
    /// </param>
    /// <returns>A new instance of <see cref="IGradientStopCollection"/>.</returns>
    /// <exception cref="ArgumentException">The stops are in an incorrect order.</exception>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IGradientStopCollection CreateGradientStopCollection(
        this IDeviceContext deviceContext,
        IReadOnlyList<GradientStop> straightAlphaGradientStops,
        DeviceColorSpace preInterpolationSpace,
        DeviceColorSpace postInterpolationSpace,
        BufferPrecision bufferPrecision = BufferPrecision.Float32,
        ExtendMode extendMode = ExtendMode.Clamp,
        ColorInterpolationMode colorInterpolationMode = ColorInterpolationMode.Premultiplied)
    {
        // The stops are straight alpha; the interpolation mode decides whether rendered colors
        // come out premultiplied.
        using var straightAlphaGradientStopsAdapter = straightAlphaGradientStops.GetSpanAdapter();
        return deviceContext.CreateGradientStopCollection(
            straightAlphaGradientStopsAdapter,
            preInterpolationSpace,
            postInterpolationSpace,
            bufferPrecision,
            extendMode,
            colorInterpolationMode);
    }

    /// <summary>
    /// Draws glyphs to the render target.
    /// </summary>
    /// <param name="deviceContext">The device context.</param>
    /// <param name="baselineOrigin">The origin of the baseline.</param>
    /// <param name="glyphRun">The glyph run to render.</param>
    /// <param name="foregroundBrush">The brush used to paint the glyphs.</param>
    /// <param name="measuringMode">The measuring mode applied to the glyphs.</param>
    /// <exception cref="ArgumentNullException"><paramref name="deviceContext"/> is <see langword="null"/>.</exception>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static void DrawGlyphRun(
        this IDeviceContext deviceContext,
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        IDeviceBrush foregroundBrush,
        TextMeasuringMode measuringMode = TextMeasuringMode.Natural)
    {
        // Checked here because the extension can be called on a null reference without an
        // immediate exception.
        Validate.IsNotNull(deviceContext);

        // An empty GlyphRunDescription is passed, so no description data goes with the run.
        deviceContext.DrawGlyphRun(
            baselineOrigin,
            in glyphRun,
            new GlyphRunDescription(),
            foregroundBrush,
            measuringMode);
    }

    /// <summary>
    /// Gets a list of rectangles that corresponds to the input rectangles for an effect's input.
    /// </summary>
    /// <param name="deviceContext">The device context.</param>
    /// <param name="renderEffect">The effect that returns the required input rectangles.</param>
    /// <param name="renderImageRectangle">The output rectangle available for the given input rectangles.</param>
    /// <param name="inputDescriptions">The input rectangles being processed.</param>
    /// <returns>The list of rectangles that match <paramref name="inputDescriptions"/> for the specified effect.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="deviceContext"/> is <see langword="null"/>.</exception>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IReadOnlyList<RectFloat> GetEffectRequiredInputRectangle(
        this IDeviceContext deviceContext,
        IDeviceEffect renderEffect,
        in RectFloat? renderImageRectangle,
        IReadOnlyList<EffectInputDescription> inputDescriptions)
    {
        Validate.IsNotNull(deviceContext);

        // The rectangle count returned matches the number of input descriptions; an empty list
        // gives an empty result.
        using var inputDescriptionsAdapter = inputDescriptions.GetSpanAdapter();
        return deviceContext.GetEffectRequiredInputRectangles(
            renderEffect,
            in renderImageRectangle,
            inputDescriptionsAdapter);
    }

    /// <summary>
    /// Gets a rectangle that corresponds to the input rectangle for an effect's input.
    /// </summary>
    /// <param name="deviceContext">The device context.</param>
    /// <param name="renderEffect">The effect that returns the required input rectangles.</param>
    /// <param name="renderImageRectangle">The output rectangle available for the given input rectangles.</param>
    /// <param name="inputDescription">The input rectangle being processed.</param>
    /// <returns>The rectangle that matches <paramref name="inputDescription"/> for the specified effect.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="deviceContext"/> is <see langword="null"/>.</exception>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static RectFloat GetEffectRequiredInputRectangle(
        this IDeviceContext deviceContext,
        IDeviceEffect renderEffect,
        in RectFloat? renderImageRectangle,
        in EffectInputDescription inputDescription)
    {
        Validate.IsNotNull(deviceContext);

        // One description is wrapped in a one-element span without copying, so index 0 is always
        // present.
        return deviceContext.GetEffectRequiredInputRectangles(
            renderEffect,
            in renderImageRectangle,
            new ReadOnlySpan<EffectInputDescription>(in inputDescription))[0];
    }
#pragma warning restore CA1062

    /// <summary>
    /// Draws sprites defined in an <see cref="ISpriteBatch"></see> to the render target.
    /// </summary>
    /// <param name="deviceContext">The device context.</param>
    /// <param name="spriteBatch">The sprite batch defining the sprites.</param>
    /// <param name="bitmap">The source bitmap for the sprites. All sprites must come from the same bitmap.</param>
    /// <param name="interpolationMode">The interpolation mode for the sprites.</param>
    /// <param name="spriteOptions">Options for rendering the sprites.</param>
    /// <exception cref="ArgumentNullException"><paramref name="deviceContext"/> is <see langword="null"/>.</exception>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static void DrawSpriteBatch(this IDeviceContext deviceContext, ISpriteBatch spriteBatch, IDeviceBitmap bitmap, InterpolationMode interpolationMode, SpriteOptions spriteOptions)
    {
        // Draws every sprite from index 0 through SpriteCount; spriteBatch is dereferenced without
        // a null check, so null throws NullReferenceException.
        deviceContext.DrawSpriteBatch(spriteBatch, 0, spriteBatch.SpriteCount, bitmap, interpolationMode, spriteOptions);
    }

    /// <summary>
    /// Gets a rectangle that corresponds to the input rectangle for an effect's input.
    /// </summary>
    /// <param name="deviceContext">The device context.</param>
    /// <param name="renderEffect">The effect that returns the required input rectangles.</param>
    /// <param name="renderImageRectangle">The output rectangle available for the given input rectangles.</param>
    /// <param name="inputEffect">The input effect.</param>
    /// <param name="inputEffectInputIndex">The input index to <paramref name="inputEffect"/> is attached.</param>
    /// <param name="inputRectangle">The input rectangle being processed.</param>
    /// <returns>The rectangle that matches <paramref name="inputRectangle"/> for the specified effect.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="deviceContext"/> is <see langword="null"/>.</exception>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static RectFloat GetEffectRequiredInputRectangle(
        this IDeviceContext deviceContext,
        IDeviceEffect renderEffect,
        in RectFloat? renderImageRectangle,
        IDeviceEffect inputEffect,
        int inputEffectInputIndex,
        RectFloat inputRectangle)
    {
        // Bundles the three input values into one description for the single-rectangle overload.
        var vector = new EffectInputDescription(inputEffect, inputEffectInputIndex, inputRectangle);
        return GetEffectRequiredInputRectangle(deviceContext, renderEffect, in renderImageRectangle, in vector);
    }
}
