/*
 * Wraps a device color context and converts sRGB or linear input colors into that context's
 * encoding, treating scRGB as linear and any other color space as sRGB. Clone builds an equivalent
 * wrapper for another device context and carries the advanced-color flag over.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;

namespace PaintDotNet.Canvas;

internal sealed class CanvasColorContext
    : RefTrackedObject,
    ICanvasColorContext
{
    private IDeviceColorContext colorContext;

    /// <summary>
    /// Fixed at construction from the wrapped context's color space; each TranslateColor overload
    /// reads it to decide whether to convert.
    /// </summary>
    private readonly bool isLinear;

    private bool isAdvancedColorEnabled;

    public CanvasColorContext(
        IDeviceColorContext colorContext,
        bool isAdvancedColorEnabled = false)
    {
        // CreateRef takes this object's own reference, freed in Dispose.
        this.colorContext = colorContext.CreateRef();
        this.isLinear = this.colorContext.ColorSpace == DeviceColorSpace.ScRgb;
        this.isAdvancedColorEnabled = isAdvancedColorEnabled;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.colorContext, disposing);
        base.Dispose(disposing);
    }

    public IDeviceColorContext ColorContext => colorContext;

    public DeviceColorSpace ColorSpace => colorContext.ColorSpace;

    public bool IsAdvancedColorEnabled
    {
        get => this.isAdvancedColorEnabled;
        set => this.isAdvancedColorEnabled = value;
    }

    public ColorRgb96Float TranslateColor(SrgbColor color) => this.isLinear
            ? color.ToLinear()
            : color;

    public ColorRgba128Float TranslateColor(SrgbColorA color) => this.isLinear
            ? color.ToLinear()
            : color;

    public ColorRgb96Float TranslateColor(LinearColor color) => this.isLinear
            ? color
            : color.ToSrgb();

    public ColorRgba128Float TranslateColor(LinearColorA color) => this.isLinear
            ? color
            : color.ToSrgb();

    public ICanvasColorContext Clone(IDeviceContext deviceContext)
    {
        using IDeviceColorContext newContext = this.colorContext.Clone(deviceContext);
        return new CanvasColorContext(newContext, isAdvancedColorEnabled);
    }
}
