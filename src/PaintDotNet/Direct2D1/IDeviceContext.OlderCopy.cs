/*
 * Base device context: a render target that also creates effects and draws into a settable target
 * image. It adds bitmap and image drawing, opacity masks, layers, bounds queries and invalidation,
 * and factories for bitmaps, brushes, command lists, gradient stops and shared bitmaps. Many
 * optional parameters are nullable types that default to null. PreferDerivedInterface names
 * IDeviceContext1 as the next version.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("e8f7fe7a-191c-466d-ad95-975678bda998")]
    [PreferDerivedInterface(typeof(IDeviceContext1))]
    public interface IDeviceContext
        : IRenderTarget, IEffectFactory
    {
        IDevice Device { get; }
        /// <summary>
        /// GetTarget and SetTarget form a pair; drawing calls render into whatever image was last
        /// set.
        /// </summary>
        IDeviceImage GetTarget();
        void SetTarget(IDeviceImage target);

        bool IsDxgiFormatSupported(DxgiFormat format);
        bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision);

        PrimitiveBlend PrimitiveBlend { get; set; }
        UnitMode UnitMode { get; set; }
        RenderingControls RenderingControls { get; set; }

        /// <summary>
        /// Defaults are full opacity, linear interpolation, and null destination rect, source rect
        /// and perspective transform.
        /// </summary>
        void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            RectFloat? srcRect = null,
            Matrix4x4Float? perspectiveTransform = null);

        /// <summary>
        /// Defaults are no offset, no image rect, linear interpolation and SourceOver compositing.
        /// </summary>
        void DrawImage(
            IDeviceImage image,
            Point2Float? targetOffset = null,
            RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver);
        
        void FillOpacityMask(
            IDeviceBitmap opacityMask, 
            IBrush brush, 
            RectFloat? dstRect = null, 
            RectFloat? srcRect = null);

        void PushLayer(
            ILayer layer,
            LayerParameters1 layerParameters);

        /// <summary>
        /// Local bounds ignore the world transform; world bounds apply it.
        /// </summary>
        RectFloat GetImageLocalBounds(IDeviceImage image);
        RectFloat GetImageWorldBounds(IDeviceImage image);

        /// <summary>
        /// Input selects which of the effect's inputs the rectangle belongs to, counted from zero.
        /// </summary>
        void InvalidateEffectInputRectangle(
            IEffect effect,
            int input,
            RectFloat inputRect);

        /// <summary>
        /// pSrcData is optional, so a bitmap can be made without initial pixels. Stride is the byte
        /// distance between rows of that data; for example, a 100-pixel-wide row at 4 bytes per
        /// pixel needs a stride of at least 400.
        /// </summary>
        unsafe IDeviceBitmap1 CreateBitmap(
            SizeInt32 size,
            [Optional] void* pSrcData,
            int stride,
            BitmapProperties1 bitmapProperties);

        /// <summary>
        /// Overload that reads pixels from an IBitmapSource; the properties may be null.
        /// </summary>
        IDeviceBitmap1 CreateBitmap(
            IBitmapSource bitmapSource,
            BitmapProperties1? bitmapProperties = null);

        /// <summary>
        /// Returns the version-1 bitmap brush; both property arguments may be null.
        /// </summary>
        IBitmapBrush1 CreateBitmapBrush(
            IDeviceBitmap bitmap,
            BitmapBrushProperties? bitmapBrushProperties = null,
            BrushProperties? brushProperties = null);

        ICommandList CreateCommandList();

        IImageBrush CreateImageBrush(
            IDeviceImage image,
            ImageBrushProperties imageBrushProperties,
            BrushProperties? brushProperties = null);

        /// <summary>
        /// Reads a slice of the stop list: startIndex 2 with length 3 uses entries 2, 3 and 4.
        /// Stops are given with straight alpha, as the parameter name states.
        /// </summary>
        IGradientStopCollection1 CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> straightAlphaGradientStops,
            int startIndex,
            int length,
            ColorSpace preInterpolationSpace,
            ColorSpace postInterpolationSpace,
            BufferPrecision bufferPrecision,
            ExtendMode extendMode,
            ColorInterpolationMode colorInterpolationMode);

        /// <summary>
        /// Creates a bitmap over an existing DXGI surface; the properties argument is nullable but
        /// has no default.
        /// </summary>
        IDeviceBitmap1 CreateSharedBitmap(
            IDxgiSurface surface,
            BitmapProperties1? bitmapProperties);
    }
}
