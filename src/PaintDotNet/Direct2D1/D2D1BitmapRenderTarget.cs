/*
 * Wraps a native Direct2D bitmap render target so it can be used both as the device-context
 * wrapper it derives from and as an ICompatibleDeviceContext. The object holds two native pointers
 * to the same target. The base class receives the ID2D1DeviceContext6 view, and this class keeps
 * its own reference to the ID2D1BitmapRenderTarget interface for calls the base view lacks, such
 * as fetching the target's bitmap. Methods reach that pointer through a short-lived SelfHandle,
 * which checks for disposal first and keeps the wrapper reachable until the call returns. The
 * static Create and TryCreate methods and the proxy factories are the entry points, and the
 * explicit interface members route IDeviceContext calls to the class's own members.
 */
#nullable enable

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Diagnostics;
using PointerToolkit.TerraFX.Interop.Windows;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    using Windows = TerraFX.Interop.Windows.Windows;
    [PaintDotNet.Interop.ComObjectRefImpl(typeof(ID2D1BitmapRenderTarget), GenerateNativeObjectProperty = false)]
    internal unsafe class D2D1BitmapRenderTarget
        : D2D1DeviceContext6,
          ICompatibleDeviceContext
    {

        /// <summary>
        /// Counted reference of this class's own, taken with AddRef in the private constructor and
        /// released in Dispose. SelfHandle reads it without a further AddRef.
        /// </summary>
        private ID2D1BitmapRenderTarget* pD2D1BitmapRenderTarget;

        /// <summary>
        /// Cached wrapper for the target's bitmap. It stays null until Bitmap is first read, and it
        /// is disposed together with this object.
        /// </summary>
        private IDeviceBitmap? bitmap;

        /// <summary>
        /// Obtains the ID2D1DeviceContext6 view of the same native object for the base class, then
        /// passes both pointers on to the private constructor.
        /// </summary>
        public D2D1BitmapRenderTarget(
            ID2D1BitmapRenderTarget* pObject)
            : this(
                ComObject.GetInterfacePointer<ID2D1DeviceContext6>(pObject),
                pObject)
        {
        }

        /// <summary>
        /// After the base constructor has run, the base-interface pointer gets one Release. The
        /// render-target pointer gets an AddRef of its own, so a caller such as TryCreate can
        /// release its ComPtr afterward without leaving this wrapper with a dangling pointer.
        /// </summary>
        private D2D1BitmapRenderTarget(
            ID2D1DeviceContext6* pBaseObject,
            ID2D1BitmapRenderTarget* pObject)
            : base(pBaseObject)
        {
            ((IUnknown*)pBaseObject)->Release();

            ((IUnknown*)pObject)->AddRef();
            this.pD2D1BitmapRenderTarget = pObject;

            // Keeps this object reachable up to the end of the constructor, so garbage collection
            // cannot reclaim it before its fields are set.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Frees the cached bitmap wrapper before releasing the render-target pointer, and calls
        /// base.Dispose last, so the base-class reference is dropped after both. The disposing flag
        /// is passed through to DisposableUtil.Free for the bitmap field.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.bitmap, disposing);

            ComObject.SafeRelease(ref this.pD2D1BitmapRenderTarget);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the same wrapper on every read after the first. The first read asks the native
        /// target for its bitmap, wraps it and caches it, and later reads skip the native call
        /// entirely.
        /// </summary>
        public IDeviceBitmap Bitmap
        {
            get
            {
                using SelfHandle selfHandle = this.AcquireSelfHandle();

                // If GetBitmap fails, ThrowOnError raises before anything is stored, so the field
                // stays null and the next read tries again.
                if (this.bitmap is null)
                {
                    using ComPtr<ID2D1Bitmap> spBitmap = default;
                    // The ComPtr's reference lasts only until this block ends; the wrapper made by
                    // CreateRef is what outlives it.
                    selfHandle.pD2D1BitmapRenderTarget->GetBitmap(spBitmap.GetAddressOf()).ThrowOnError();

                    // NotNull turns a null result into an error instead of caching null, which
                    // would otherwise make every later read repeat the native call.
                    this.bitmap = ComObjectRef
                        .CreateRef<IDeviceBitmap>(spBitmap.Get())
                        .NotNull("ComObjectRef.CreateRef<IDeviceBitmap>(spBitmap)");
                }

                return this.bitmap;
            }
        }

        /// <summary>
        /// Hides the base class's handle with one that exposes this class's render-target pointer.
        /// Use it with using, so the handle's Dispose runs after the last native call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// Expects a pointer already known to be an ID2D1BitmapRenderTarget. The wrapper takes its
        /// own reference, so the caller still owns and must release the one it passed.
        /// </summary>
        internal static new D2D1BitmapRenderTarget Create(ID2D1BitmapRenderTarget* pObject)
        {
            return new D2D1BitmapRenderTarget(pObject);
        }

        /// <summary>
        /// Queries for ID2D1BitmapRenderTarget and returns null when the query fails, so objects of
        /// other kinds are rejected without an exception. On success, the wrapper AddRefs in its
        /// constructor, and the query's reference held in spObject is released when the using scope
        /// ends.
        /// </summary>
        internal static new D2D1BitmapRenderTarget? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1BitmapRenderTarget> spObject = default;

            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1BitmapRenderTarget>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        /// <summary>
        /// Builds the proxy type for this interface around an existing object reference, passing
        /// proxyOptions through unchanged.
        /// </summary>
        internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1BitmapRenderTarget* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1BitmapRenderTargetProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Same query as TryCreate, but on success it returns a proxy around innerRef instead of a
        /// new wrapper; null when the query fails.
        /// </summary>
        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1BitmapRenderTarget> spObject = default;

            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1BitmapRenderTarget>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// Each explicit interface member from here on forwards its arguments unchanged to the
        /// same-named member on this class. In-parameters are passed on by reference, as they were
        /// received.
        /// </summary>
        bool IDeviceContext.IsSupported(in DeviceContextProperties deviceContextProperties)
        {
            return this.IsSupported(in deviceContextProperties);
        }

        void IDeviceContext.PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer)
        {
            this.PushLayer(in layerParameters, layer);
        }

        IDeviceBitmap IDeviceContext.CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
        {
            return this.CreateBitmap(size, pSrcData, stride, in bitmapProperties);
        }

        IDeviceBitmap IDeviceContext.CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties)
        {
            return this.CreateBitmap(bitmapSource, in bitmapProperties);
        }

        IDeviceBitmap IDeviceContext.CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
        {
            return this.CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
        }

        IBitmapBrush IDeviceContext.CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties, in BrushProperties? brushProperties)
        {
            return this.CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
        }

        IImageBrush IDeviceContext.CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties)
        {
            return this.CreateImageBrush(image, in imageBrushProperties, in brushProperties);
        }

        IDeviceInkStyle IDeviceContext.CreateInkStyle(in InkStyleProperties? inkStyleProperties)
        {
            return this.CreateInkStyle(in inkStyleProperties);
        }

        ILinearGradientBrush IDeviceContext.CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return this.CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);
        }

        IRadialGradientBrush IDeviceContext.CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return this.CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);
        }

        IDeviceBitmap IDeviceContext.CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties)
        {
            return this.CreateSharedBitmap(bitmapLock, in bitmapProperties);
        }

        IDeviceBitmap IDeviceContext.CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties)
        {
            return this.CreateSharedBitmap(bitmap, in bitmapProperties);
        }

        ISolidColorBrush IDeviceContext.CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties)
        {
            return this.CreateSolidColorBrush(color, in brushProperties);
        }

        IDeviceImage IDeviceContext.GetColorBitmapGlyphImage(GlyphImageFormats glyphImageFormat, Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, Vector2Float dpi, out Matrix3x2Float glyphTransform)
        {
            return this.GetColorBitmapGlyphImage(glyphImageFormat, glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, dpi, out glyphTransform);
        }

        ICommandList IDeviceContext.GetSvgGlyphImage(Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, IDeviceBrush? defaultFillBrush, ISvgGlyphStyle? svgGlyphStyle, int colorPaletteIndex, out Matrix3x2Float glyphTransform)
        {
            return this.GetSvgGlyphImage(glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, out glyphTransform);
        }

        void IDeviceContext.Clear(in ColorRgba128Float? clearColor)
        {
            this.Clear(in clearColor);
        }

        void IDeviceContext.BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset, in RectFloat? imageRect, InterpolationMode interpolationMode)
        {
            this.BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
        }

        void IDeviceContext.DrawBitmap(IDeviceBitmap bitmap, in RectFloat? dstRect, float opacity, InterpolationMode interpolationMode, in RectFloat? srcRect, in Matrix4x4Float? perspectiveTransform)
        {
            this.DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);
        }

        void IDeviceContext.DrawColorBitmapGlyphRun(GlyphImageFormats glyphImageFormats, Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode, ColorBitmapGlyphSnapOption bitmapSnapOption)
        {
            this.DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);
        }

        void IDeviceContext.DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle)
        {
            this.DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
        }

        void IDeviceContext.DrawGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, in GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, TextMeasuringMode measuringMode)
        {
            this.DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
        }

        void IDeviceContext.DrawImage(IDeviceImage image, Point2Float? targetOffset, in RectFloat? imageRect, InterpolationMode interpolationMode, CompositeMode compositeMode)
        {
            this.DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
        }

        void IDeviceContext.DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth, IStrokeStyle? strokeStyle)
        {
            this.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
        }

        void IDeviceContext.DrawSvgGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, IDeviceBrush? defaultFillBrush, ISvgGlyphStyle? svgGlyphStyle, int colorPaletteIndex, TextMeasuringMode measuringMode)
        {
            this.DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);
        }

        void IDeviceContext.FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? dstRect, in RectFloat? srcRect)
        {
            this.FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
        }

        void IDeviceContext.FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
        {
            this.FillRoundedRectangle(in roundedRect, brush);
        }

        RectFloat IDeviceContext.GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode)
        {
            return this.GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
        }

        IReadOnlyList<RectFloat> IDeviceContext.GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions)
        {
            return this.GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
        }

        /// <summary>
        /// The only forwarded member that belongs to IDeviceEffectFactory rather than
        /// IDeviceContext; it follows the same pattern.
        /// </summary>
        IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID)
        {
            return this.CreateEffect(in effectID);
        }

        /// <summary>
        /// Stack-only guard that lasts for one call. Construction runs VerifyNotDisposed on the
        /// wrapper, and Dispose calls GC.KeepAlive, so the wrapper, and with it the native pointer,
        /// stays reachable until the code using the pointer is done.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1BitmapRenderTarget self;

            /// <summary>
            /// Reads the field directly without AddRef, so the pointer is valid only while the
            /// handle, and therefore the wrapper, is alive.
            /// </summary>
            public ID2D1BitmapRenderTarget* pD2D1BitmapRenderTarget
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => self.pD2D1BitmapRenderTarget;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1BitmapRenderTarget self)
            {
                self.VerifyNotDisposed();

                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(this.self);
            }
        }
    }
}
