/*
 * Draws a cropped content bitmap through a chain of Direct2D effects held in fields: offset,
 * optional color management, premultiply, affine transform, unpremultiply and output color
 * management. Color profiles live until Dispose. The per-device color contexts are built in
 * SetDeviceContext and freed by InvalidateDeviceResources. BeforeDraw rebuilds the effect chain
 * whenever the render rect changes, then pushes the interpolation mode, matrix and gamma settings
 * into it. Callers must call SetDeviceContext, then BeforeDraw, then Draw, because Draw relies on
 * outputEffect being set up.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Move
{
    internal sealed partial class TransformedContentDrawer
        : Disposable, IDirect2DDrawer<(RectInt32 renderRect, AffineTransform2DInterpolationMode2 interpolation, Matrix3x2DoubleHelper matrix, GammaMode gamma)>
    {
        /// <summary>
        /// contentBitmapCropRect records the render rect the current chain was built for. It starts
        /// null, so the first BeforeDraw always rebuilds.
        /// </summary>
        private IBitmapSource? contentBitmap;
        private RectInt32? contentBitmapCropRect;
        private IBitmapSource? contentBitmapCropped;
        private IBitmapImage? contentImage;
        private OffsetEffect? contentImageOffset;
        private ColorManagementEffect2? contentImageLinear;
        private PremultiplyEffect? premultiplyEffect;
        private AffineTransform2DEffect3? transform2DEffect;
        private UnPremultiplyEffect? unPremultiplyEffect;
        private ColorManagementEffect2? outputEffect;

        /// <summary>
        /// Profiles are device-independent and kept across device changes. The IDeviceColorContext
        /// fields belong to one device context and are recreated per device.
        /// </summary>
        private IColorProfile? contentColorProfile;
        private IColorProfile? contentColorProfileLinear;
        private IDeviceColorContext? contentColorContext;
        private IDeviceColorContext? contentColorContextLinear;

        private IColorProfile? targetColorProfile;
        private IDeviceColorContext? targetColorContext;
        private IColorProfile? targetColorProfileLinear;
        private IDeviceColorContext? targetColorContextLinear;

        protected override void Dispose(bool disposing)
        {
            // Device contexts and effects are freed only on the disposing path. The bitmap and
            // profiles receive the disposing flag.
            if (disposing)
            {
                InvalidateDeviceResources();
            }

            DisposableUtil.Free(ref contentBitmap, disposing);
            DisposableUtil.Free(ref contentColorProfile, disposing);
            DisposableUtil.Free(ref contentColorProfileLinear, disposing);
            DisposableUtil.Free(ref targetColorProfile, disposing);
            DisposableUtil.Free(ref targetColorProfileLinear, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// After this call, SetDeviceContext must run again before BeforeDraw, which reads the
        /// color contexts.
        /// </summary>
        public void InvalidateDeviceResources()
        {
            DisposableUtil.Free(ref contentColorContext);
            DisposableUtil.Free(ref contentColorContextLinear);
            DisposableUtil.Free(ref targetColorContext);
            DisposableUtil.Free(ref targetColorContextLinear);
            InvalidateOutputEffect();
        }

        /// <summary>
        /// Color contexts and profiles are kept here, so a render-rect change can rebuild the chain
        /// without touching them.
        /// </summary>
        private void InvalidateOutputEffect()
        {
            DisposableUtil.Free(ref contentBitmapCropped);
            DisposableUtil.Free(ref contentImage);
            DisposableUtil.Free(ref contentImageOffset);
            DisposableUtil.Free(ref contentImageLinear);
            DisposableUtil.Free(ref premultiplyEffect);
            DisposableUtil.Free(ref transform2DEffect);
            DisposableUtil.Free(ref unPremultiplyEffect);
            DisposableUtil.Free(ref outputEffect);
        }

        private static BufferPrecision GetEffectBufferPrecision(DxgiFormat dxgiFormat)
        {
            // Float render targets get Float32 intermediate buffers. For example,
            // R16G16B16A16_Float maps to Float32, while any other format, such as an 8-bit target,
            // uses UInt16Normalized.
            return dxgiFormat switch
            {
                DxgiFormat.R32G32B32A32_Float => BufferPrecision.Float32,
                DxgiFormat.R16G16B16A16_Float => BufferPrecision.Float32,
                _ => BufferPrecision.UInt16Normalized,
            };
        }

        public void SetDeviceContext(IDeviceContext deviceContext)
        {
            // Only hardware contexts with a DXGI device have their texture memory limit raised.
            if (!deviceContext.IsSoftwareContext())
            {
                var device = deviceContext.Device;

                if (device.DxgiDevice is not null)
                {
                    const nuint TextureMemoryDivisor = unchecked(2);

                    // Example: 8 GiB of dedicated memory gives a 4 GiB budget. long.Max keeps any
                    // larger existing limit, so the limit never shrinks, and it clamps a negative
                    // cast result to 0.
                    nuint dedicatedVideoMemory = device.DxgiDevice.Adapter.Description.DedicatedVideoMemory;
                    nuint maxTextureBytes = dedicatedVideoMemory / TextureMemoryDivisor;
                    long maximumTextureMemory = long.Max(device.MaximumTextureMemory, long.Max(0, (long)maxTextureBytes));
                    device.MaximumTextureMemory = maximumTextureMemory;
                }
            }

            // Intermediate precision follows the target's pixel format.
            BufferPrecision effectBufferPrecision = GetEffectBufferPrecision(deviceContext.PixelFormat.DxgiFormat);
            deviceContext.EffectBufferPrecision = effectBufferPrecision;

            // The null-forgiving operators require all four profiles to be assigned before this
            // call.
            contentColorContext = contentColorProfile!.CreateDeviceColorContext(deviceContext);
            contentColorContextLinear = contentColorProfileLinear!.CreateDeviceColorContext(deviceContext);

            targetColorContext = targetColorProfile!.CreateDeviceColorContext(deviceContext);
            targetColorContextLinear = targetColorProfileLinear!.CreateDeviceColorContext(deviceContext);
        }

        public void BeforeDraw(
            IDeviceContext deviceContext,
            RectInt32 renderRect,
            (RectInt32 renderRect, AffineTransform2DInterpolationMode2 interpolation, Matrix3x2DoubleHelper matrix, GammaMode gamma) drawArgs)
        {
            // Comparing against the nullable rect is always unequal while it is still null. A
            // different rect discards the cropped bitmap and the effects so they are rebuilt for
            // the new area.
            if (drawArgs.renderRect != contentBitmapCropRect)
            {
                InvalidateOutputEffect();
                contentBitmapCropRect = drawArgs.renderRect;
            }

            EnsureOutputEffectInitialized(deviceContext);

            // The same mode drives both normal and mipmap sampling. The matrix is set on every
            // draw, so moving content within the same rect needs no rebuild.
            transform2DEffect!.Properties.InterpolationMode.SetValue(drawArgs.interpolation);
            transform2DEffect!.Properties.MipmapInterpolatonMode.SetValue(drawArgs.interpolation);
            transform2DEffect!.Properties.TransformMatrix.SetValue(drawArgs.matrix.Matrix);

            // In linear mode, contentImageLinear converts content into the target's linear space,
            // and outputEffect converts from that linear space back to the target space.
            if (drawArgs.gamma == GammaMode.Linear)
            {
                contentImageLinear!.Properties.SourceColorContext.SetValue(contentColorContext);
                contentImageLinear!.Properties.DestinationColorContext.SetValue(targetColorContextLinear);
                contentImageLinear!.Properties.Enabled.SetValue(true);

                outputEffect!.Properties.SourceColorContext.SetValue(targetColorContextLinear);
                outputEffect!.Properties.DestinationColorContext.SetValue(targetColorContext);
                outputEffect!.Properties.Enabled.SetValue(true);
            }
            else
            {
                // Without linear gamma, the linear stage is switched off and outputEffect converts
                // directly from the content space to the target space.
                contentImageLinear!.Properties.Enabled.SetValue(false);

                outputEffect!.Properties.SourceColorContext.SetValue(contentColorContext);
                outputEffect!.Properties.DestinationColorContext.SetValue(targetColorContext);
                outputEffect!.Properties.Enabled.SetValue(true);
            }
        }

        public void Draw(IDeviceContext deviceContext, RectInt32 clipRect, (RectInt32 renderRect, AffineTransform2DInterpolationMode2 interpolation, Matrix3x2DoubleHelper matrix, GammaMode gamma) drawArgs)
        {
            // SourceCopy replaces destination pixels, alpha included, rather than blending over
            // them.
            deviceContext.DrawImage(outputEffect!, null, null, InterpolationMode.NearestNeighbor, CompositeMode.SourceCopy);
        }

        /// <summary>
        /// Nothing is released per draw; resources persist until a rect change or invalidation.
        /// </summary>
        public void AfterDraw(IDeviceContext deviceContext, RectInt32 renderRect)
        {
        }
    }
}
