/*
 * Builds a Direct2D effect chain that draws a cropped, affine-transformed BGRA content bitmap,
 * with optional colour conversion through a linear colour space. Objects tied to a device context
 * (the bitmap image, colour contexts and effects) are released by InvalidateDeviceResources, while
 * the content bitmap and colour profiles live until Dispose. Per draw, callers call BeforeDraw to
 * push crop, interpolation, matrix and gamma settings into the effects, then Draw, which renders
 * the final output effect, then AfterDraw, which does nothing.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.ComponentModel.DependencyInjection;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Settings;
using PaintDotNet.Settings.Local;
using System.Diagnostics.Contracts;

namespace PaintDotNet.Rendering;

internal sealed partial class TransformedContentDrawer
    : Disposable,
    IDirect2DDrawer<(RectInt32 cropRect, AffineTransform2DInterpolationMode2 interpolationMode, Matrix3x2DoubleHelper transformMatrix, GammaMode gammaMode)>
{
    /// <summary>
    /// Survives device changes; only Dispose frees it.
    /// </summary>
    private IBitmap<ColorBgra32>? contentBitmapBgra32;

    private IBitmapImage? contentImageBgra32;
    private IColorProfile? contentColorProfile;
    private IColorProfile? contentColorProfileLinear;
    private IDeviceColorContext? contentColorContext;
    private IDeviceColorContext? contentColorContextLinear;

    private IColorProfile? targetColorProfile;
    private IDeviceColorContext? targetColorContext;

    private IColorProfile? targetColorProfileLinear;
    private IDeviceColorContext? targetColorContextLinear;

    /// <summary>
    /// Draw renders only outputEffect, so the other effects in this group reach the output only
    /// through the inputs that link them to it.
    /// </summary>
    private CropEffect? contentImageCropped;
    private ColorManagementEffect2? contentImageLinear;
    private PremultiplyEffect? premultiplyEffect;
    private AffineTransform2DEffect3? transform2DEffect;
    private UnPremultiplyEffect? unPremultiplyEffect;
    private ColorManagementEffect2? outputEffect;

    /// <summary>
    /// Device resources are released only on an explicit dispose. The bitmap and profiles are freed
    /// in both cases, with the disposing flag passed on.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            InvalidateDeviceResources();
        }

        DisposableUtil.Free(ref this.contentBitmapBgra32, disposing);
        DisposableUtil.Free(ref this.contentColorProfile, disposing);
        DisposableUtil.Free(ref this.contentColorProfileLinear, disposing);
        DisposableUtil.Free(ref this.targetColorProfile, disposing);
        DisposableUtil.Free(ref this.targetColorProfileLinear, disposing);

        base.Dispose(disposing);
    }

    /// <summary>
    /// Must be called whenever the drawer moves to a new device context. Every device-bound field
    /// is freed and nulled, and the profiles and bitmap are kept.
    /// </summary>
    public void InvalidateDeviceResources()
    {
        // WARNING: These DisposableUtil.Free() calls should also appear in the
        // destructor, or at least the values should be set to null!

        DisposableUtil.Free(ref this.contentImageBgra32);
        DisposableUtil.Free(ref this.contentColorContext);
        DisposableUtil.Free(ref this.contentColorContextLinear);
        DisposableUtil.Free(ref this.targetColorContext);
        DisposableUtil.Free(ref this.targetColorContextLinear);

        DisposableUtil.Free(ref this.contentImageCropped);
        DisposableUtil.Free(ref this.contentImageLinear);
        DisposableUtil.Free(ref this.premultiplyEffect);
        DisposableUtil.Free(ref this.transform2DEffect);
        DisposableUtil.Free(ref this.unPremultiplyEffect);
        DisposableUtil.Free(ref this.outputEffect);
    }

    /// <summary>
    /// Both float formats map to Float32, so R16G16B16A16_Float also gets 32-bit float buffers.
    /// Every other format gets UInt16Normalized.
    /// </summary>
    private static BufferPrecision GetEffectBufferPrecision(DxgiFormat dxgiFormat)
    {
        return dxgiFormat switch
        {
            DxgiFormat.R32G32B32A32_Float => BufferPrecision.Float32,
            DxgiFormat.R16G16B16A16_Float => BufferPrecision.Float32,
            _ => BufferPrecision.UInt16Normalized,
        };
    }

    /// <summary>
    /// The effect fields must already exist, because they are dereferenced without null checks.
    /// deviceContext and renderRect are not used here.
    /// </summary>
    public void BeforeDraw(
        IDeviceContext deviceContext,
        RectInt32 renderRect,
        (RectInt32 cropRect, AffineTransform2DInterpolationMode2 interpolationMode, Matrix3x2DoubleHelper transformMatrix, GammaMode gammaMode) drawArgs)
    {
        // Update effect parameters
        contentImageCropped.Properties.Rect.SetValue(drawArgs.cropRect);

        transform2DEffect.Properties.InterpolationMode.SetValue(drawArgs.interpolationMode);
        transform2DEffect.Properties.MipmapInterpolatonMode.SetValue(drawArgs.interpolationMode);
        transform2DEffect.Properties.TransformMatrix.SetValue(drawArgs.transformMatrix.Matrix);

        // Linear mode converts the content into the linear target space, which is the space the
        // transform then runs in. outputEffect then converts from linear target to target.
        if (drawArgs.gammaMode == GammaMode.Linear)
        {
            contentImageLinear.Properties.SourceColorContext.SetValue(this.contentColorContext);
            contentImageLinear.Properties.DestinationColorContext.SetValue(this.targetColorContextLinear);
            contentImageLinear.Properties.Enabled.SetValue(true);
            outputEffect.Properties.SourceColorContext.SetValue(this.targetColorContextLinear);
            outputEffect.Properties.DestinationColorContext.SetValue(this.targetColorContext);
            outputEffect.Properties.Enabled.SetValue(true);
        }
        else
        {
            // Gamma mode skips the linear stage entirely. outputEffect alone converts directly
            // from the content colour space to the target.
            contentImageLinear.Properties.Enabled.SetValue(false);
            outputEffect.Properties.SourceColorContext.SetValue(this.contentColorContext);
            outputEffect.Properties.DestinationColorContext.SetValue(this.targetColorContext);
            outputEffect.Properties.Enabled.SetValue(true);
        }
    }

    /// <summary>
    /// clipRect and drawArgs are ignored. All parameters were already set by BeforeDraw, and
    /// drawing outputEffect evaluates the whole chain behind it.
    /// </summary>
    public void Draw(
        IDeviceContext deviceContext,
        RectInt32 clipRect,
        (RectInt32 cropRect, AffineTransform2DInterpolationMode2 interpolationMode, Matrix3x2DoubleHelper transformMatrix, GammaMode gammaMode) drawArgs)
    {
        deviceContext.DrawImage(outputEffect);
    }

    /// <summary>
    /// No cleanup is needed after drawing; the empty body exists only to satisfy the drawer
    /// interface.
    /// </summary>
    public void AfterDraw(IDeviceContext deviceContext, RectInt32 renderRect)
    {
    }
}
