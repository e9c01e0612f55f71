/*
 * Color context for the canvas. It reports the device color space, an optional device color
 * context, and whether advanced color is enabled. It translates sRGB or linear colors into float
 * device colors: RGB for inputs without alpha and RGBA for inputs with alpha. Clone makes a copy
 * bound to another device context.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;

namespace PaintDotNet.Canvas;

internal interface ICanvasColorContext
    : IObjectRef,
      IIsDisposed
{
    DeviceColorSpace ColorSpace { get; }

    /// <summary>
    /// May be null, so callers must handle a missing device color context.
    /// </summary>
    IDeviceColorContext? ColorContext { get; }

    bool IsAdvancedColorEnabled { get; }

    ColorRgb96Float TranslateColor(SrgbColor color);

    ColorRgba128Float TranslateColor(SrgbColorA color);

    ColorRgb96Float TranslateColor(LinearColor color);

    ColorRgba128Float TranslateColor(LinearColorA color);

    ICanvasColorContext Clone(IDeviceContext deviceContext);
}
