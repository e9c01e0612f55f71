/*
 * Wraps an IDrawingContext1 object reference and implements that same interface by handing each
 * member to InnerRef, which the ObjectRefProxy base supplies from the constructor's arguments. The
 * class keeps no state of its own: property reads and writes and method calls pass their arguments
 * through unchanged and return the inner result. Where several inherited interfaces declare
 * members with the same name, InnerRef is cast to the declaring interface (IDeviceContext1,
 * IDeviceContext, IDrawingContext, IRenderTarget or IFactoryProperty) so each call binds to that
 * interface's member. The proxy enforces no call order; BeginDraw, EndDraw and every push and pop
 * go straight through.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// The generic base is closed over IDrawingContext1, so InnerRef is typed as that interface.
    /// Members that resolve on it without ambiguity are called directly, and the rest go through a
    /// cast. Most forwarding members carry AggressiveInlining so the JIT may fold the one-call body
    /// into the caller; the explicit interface implementations without the attribute forward the
    /// same way.
    /// </summary>
    internal class DrawingContext1Proxy
        : ObjectRefProxy<PaintDotNet.Direct2D1.IDrawingContext1>
        , PaintDotNet.Direct2D1.IDrawingContext1
    {
        /// <summary>
        /// Passes objectRef and proxyOptions to the base unchanged. This class adds no fields, so
        /// what the options control is left entirely to the base.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawingContext1Proxy(PaintDotNet.Direct2D1.IDrawingContext1 objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions) { }

        /// <summary>
        /// Public version returns IDeviceContext1. The explicit IDrawingContext.GetDeviceContext
        /// below returns the older IDeviceContext by casting InnerRef to IDrawingContext first, so
        /// each interface view gets its own return type from the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IDeviceContext1 GetDeviceContext() => InnerRef.GetDeviceContext();


        /// <summary>
        /// The public property casts to IDeviceContext1, and the explicit
        /// IDeviceContext.PrimitiveBlend further down casts to IDeviceContext. Both routes read and
        /// write the inner object's property, whichever interface a caller holds.
        /// </summary>
        public PaintDotNet.Direct2D1.PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ((PaintDotNet.Direct2D1.IDeviceContext1)InnerRef).PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => ((PaintDotNet.Direct2D1.IDeviceContext1)InnerRef).PrimitiveBlend = value;
        }

        /// <summary>
        /// A null flatteningTolerance is passed through as null rather than replaced here, so what
        /// an absent tolerance means is up to the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = default) => InnerRef.CreateFilledGeometryRealization(geometry, flatteningTolerance);

        /// <summary>
        /// Default values on a proxy member apply only to callers whose static type is this class;
        /// callers holding the interface get the interface's defaults. Changing the width of 1 or
        /// the null stroke style here therefore does not change interface-based callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null, float? flatteningTolerance = null) => InnerRef.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);

        /// <summary>
        /// The realization argument has the type the two Create methods above return, and it is
        /// drawn with the given brush on the inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush) => InnerRef.DrawGeometryRealization(geometryRealization, brush);

        // IDrawingContext

        PaintDotNet.Direct2D1.IDeviceContext PaintDotNet.Direct2D1.IDrawingContext.GetDeviceContext() => ((PaintDotNet.Direct2D1.IDrawingContext)InnerRef).GetDeviceContext();

        /// <summary>
        /// Read-only. The cast to IDeviceContext picks that interface's Device property.
        /// </summary>
        public PaintDotNet.Direct2D1.IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).Device;
        }

        /// <summary>
        /// Explicit implementation for callers that see this object as IDeviceContext; it reaches
        /// the same inner property as the public PrimitiveBlend above, only through a different
        /// cast.
        /// </summary>
        PrimitiveBlend PaintDotNet.Direct2D1.IDeviceContext.PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).PrimitiveBlend = value;
        }

        /// <summary>
        /// Both accessors go through the IDeviceContext cast, so a value set here is read back from
        /// the inner object, not from a copy held by the proxy.
        /// </summary>
        public PaintDotNet.Direct2D1.RenderingControls RenderingControls
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).RenderingControls;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).RenderingControls = value;
        }

        /// <summary>
        /// Same pattern as RenderingControls: get and set both forward through the IDeviceContext
        /// cast.
        /// </summary>
        public PaintDotNet.Direct2D1.UnitMode UnitMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).UnitMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).UnitMode = value;
        }

        /// <summary>
        /// The pointer and stride are handed over without being read or checked here. The caller
        /// must keep the memory at pSrcData valid for the duration of the call. The
        /// BitmapProperties1 parameter type separates this overload from the IRenderTarget one that
        /// takes BitmapProperties and returns IDeviceBitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe PaintDotNet.Direct2D1.IDeviceBitmap1 CreateBitmap(SizeInt32 size, void* pSrcData, int stride, PaintDotNet.Direct2D1.BitmapProperties1 bitmapProperties)
            => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);

        /// <summary>
        /// Returns IDeviceBitmap1. The properties argument is a nullable BitmapProperties1, which
        /// distinguishes this overload from the BitmapProperties version further down.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IDeviceBitmap1 CreateBitmap(IBitmapSource bitmapSource, PaintDotNet.Direct2D1.BitmapProperties1? bitmapProperties = null)
            => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);

        /// <summary>
        /// Public version returns IBitmapBrush1 through InnerRef's own member. The explicit
        /// IRenderTarget.CreateBitmapBrush below returns IBitmapBrush for callers holding that
        /// older interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IBitmapBrush1 CreateBitmapBrush(PaintDotNet.Direct2D1.IDeviceBitmap bitmap, PaintDotNet.Direct2D1.BitmapBrushProperties? bitmapBrushProperties = null, PaintDotNet.Direct2D1.BrushProperties? brushProperties = null)
            => InnerRef.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        /// <summary>
        /// Creates the command list on the inner context and returns the inner result directly,
        /// without wrapping it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.ICommandList CreateCommandList() => InnerRef.CreateCommandList();

        /// <summary>
        /// Takes separate pre- and post-interpolation color spaces, buffer precision and
        /// interpolation mode, and returns IGradientStopCollection1. The simpler IRenderTarget
        /// overload further down takes a single Gamma and returns IGradientStopCollection.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IGradientStopCollection1 CreateGradientStopCollection(
            IReadOnlyList<PaintDotNet.Direct2D1.GradientStopFloat> straightAlphaGradientStops,
            int startIndex,
            int length,
            PaintDotNet.Direct2D1.ColorSpace preInterpolationSpace,
            PaintDotNet.Direct2D1.ColorSpace postInterpolationSpace,
            PaintDotNet.Direct2D1.BufferPrecision bufferPrecision,
            PaintDotNet.Direct2D1.ExtendMode extendMode,
            PaintDotNet.Direct2D1.ColorInterpolationMode colorInterpolationMode)
        {
            // The arguments go through in parameter order, and startIndex and length are not
            // checked here.
            return InnerRef.CreateGradientStopCollection(
                straightAlphaGradientStops,
                startIndex,
                length,
                preInterpolationSpace,
                postInterpolationSpace,
                bufferPrecision,
                extendMode,
                colorInterpolationMode);
        }

        /// <summary>
        /// Takes no default for imageBrushProperties, and a null brushProperties passes through as
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IImageBrush CreateImageBrush(
            PaintDotNet.Direct2D1.IDeviceImage image,
            PaintDotNet.Direct2D1.ImageBrushProperties imageBrushProperties,
            PaintDotNet.Direct2D1.BrushProperties? brushProperties = null)
        {
            return InnerRef.CreateImageBrush(image, imageBrushProperties, brushProperties);
        }

        /// <summary>
        /// Unlike the IRenderTarget overload of the same name, this one has no default for
        /// bitmapProperties and returns IDeviceBitmap1; the nullable properties type decides which
        /// overload a call binds to.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IDeviceBitmap1 CreateSharedBitmap(IDxgiSurface surface, PaintDotNet.Direct2D1.BitmapProperties1? bitmapProperties)
            => InnerRef.CreateSharedBitmap(surface, bitmapProperties);

        /// <summary>
        /// The one full-featured DrawBitmap. The IRenderTarget overload further down forwards here
        /// with a null perspectiveTransform, so both reach the same inner method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(PaintDotNet.Direct2D1.IDeviceBitmap bitmap, RectFloat? dstRect = null, float opacity = 1f, PaintDotNet.Direct2D1.InterpolationMode interpolationMode = PaintDotNet.Direct2D1.InterpolationMode.Linear, RectFloat? srcRect = null, Matrix4x4Float? perspectiveTransform = null)
            => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, perspectiveTransform);

        /// <summary>
        /// Defaults of Linear interpolation and SourceOver compositing apply only when the caller
        /// uses this class's static type; every argument is forwarded through the IDeviceContext
        /// cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(
            PaintDotNet.Direct2D1.IDeviceImage image,
            Point2Float? targetOffset = null,
            RectFloat? imageRect = null,
            PaintDotNet.Direct2D1.InterpolationMode interpolationMode = PaintDotNet.Direct2D1.InterpolationMode.Linear,
            PaintDotNet.Direct2D1.CompositeMode compositeMode = PaintDotNet.Direct2D1.CompositeMode.SourceOver)
        {
            ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).DrawImage(image, targetOffset, imageRect, interpolationMode, compositeMode);
        }

        /// <summary>
        /// The IDeviceContext form, which has no content argument. The IRenderTarget form further
        /// down takes an OpacityMaskContent and is called on InnerRef directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(PaintDotNet.Direct2D1.IDeviceBitmap opacityMask, PaintDotNet.Direct2D1.IBrush brush, RectFloat? dstRect = null, RectFloat? srcRect = null)
        {
            ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }

        /// <summary>
        /// Local bounds ignore the context's Transform, while GetImageWorldBounds below takes it
        /// into account; both are computed by the inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(PaintDotNet.Direct2D1.IDeviceImage image) => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).GetImageLocalBounds(image);

        /// <summary>
        /// Uses the current Transform as applied by the inner context, so a caller that changes
        /// Transform before this call gets different bounds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(PaintDotNet.Direct2D1.IDeviceImage image) => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).GetImageWorldBounds(image);

        /// <summary>
        /// Returns the current target of the inner context, which is whatever SetTarget last
        /// installed there.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IDeviceImage GetTarget() => InnerRef.GetTarget();

        /// <summary>
        /// Forwards the effect, input index and rectangle as given; the input index is not
        /// range-checked here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(PaintDotNet.Direct2D1.IEffect effect, int input, RectFloat inputRect)
        {
            InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        /// <summary>
        /// Reports what the inner device context supports; a caller can test this before asking for
        /// a precision in CreateGradientStopCollection.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(PaintDotNet.Direct2D1.BufferPrecision bufferPrecision) => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).IsBufferPrecisionSupported(bufferPrecision);

        /// <summary>
        /// Answer comes from the inner device context; nothing is cached on the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(DxgiFormat format) => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).IsDxgiFormatSupported(format);

        /// <summary>
        /// The LayerParameters1 overload. Each push, whether this one or the LayerParameters one
        /// below, is meant to be matched by a PopLayer, and the proxy passes both through without
        /// tracking the nesting.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(PaintDotNet.Direct2D1.ILayer layer, PaintDotNet.Direct2D1.LayerParameters1 layerParameters)
        {
            InnerRef.PushLayer(layer, layerParameters);
        }

        /// <summary>
        /// Changes the inner context's target, so GetTarget, PixelSize and Size read afterwards
        /// reflect the new target.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(PaintDotNet.Direct2D1.IDeviceImage target) => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).SetTarget(target);

        // IRenderTarget

        public PaintDotNet.Direct2D1.AntialiasMode AntialiasMode
        {
            // Get and set go to the inner render target; the proxy holds no copy of the mode.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.AntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.AntialiasMode = value;
        }

        public Vector2Float Dpi
        {
            // A value assigned here is stored on the inner object, and Size, which is in
            // device-independent units, depends on it there.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Dpi;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.Dpi = value;
        }

        public int MaximumBitmapSize
        {
            // Read-only limit from the inner render target, used for checking bitmap dimensions
            // before creating them.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.MaximumBitmapSize;
        }

        /// <summary>
        /// Read-only pixel format of the inner render target.
        /// </summary>
        public DevicePixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelFormat;
        }

        /// <summary>
        /// Size in whole pixels. Size below is the floating-point size, and the inner target
        /// relates the two through Dpi.
        /// </summary>
        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelSize;
        }

        /// <summary>
        /// Read-only floating-point size, taken from the inner target.
        /// </summary>
        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Size;
        }

        /// <summary>
        /// The tag pair is stored on the inner target. EndDraw and Flush return the same tuple
        /// type.
        /// </summary>
        public (Tag Tag1, Tag Tag2) Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Tags;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.Tags = value;
        }

        /// <summary>
        /// Forwards both accessors. Text antialiasing is separate from the AntialiasMode used for
        /// geometry.
        /// </summary>
        public PaintDotNet.Direct2D1.TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.TextAntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.TextAntialiasMode = value;
        }

        /// <summary>
        /// Assigning a matrix replaces the inner target's transform. Composing with the previous
        /// transform is up to the caller, who reads Transform, multiplies it and writes it back.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.Transform = value;
        }

        /// <summary>
        /// Starts a drawing batch on the inner target; EndDraw below closes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw() => InnerRef.BeginDraw();

        /// <summary>
        /// Takes no color, unlike Fill below, which takes the color as an argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear() => InnerRef.Clear();

        /// <summary>
        /// The IRenderTarget overload of the pointer-based CreateBitmap. Passing BitmapProperties
        /// rather than BitmapProperties1 selects it, and it returns IDeviceBitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe PaintDotNet.Direct2D1.IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, PaintDotNet.Direct2D1.BitmapProperties bitmapProperties)
            => InnerRef.CreateBitmap(size, pSrcData, stride, bitmapProperties);

        /// <summary>
        /// Source-based overload for BitmapProperties; a null properties argument is passed through
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, PaintDotNet.Direct2D1.BitmapProperties? bitmapProperties = null)
            => InnerRef.CreateBitmap(bitmapSource, bitmapProperties);

        /// <summary>
        /// Explicit implementation, reached only through an IRenderTarget reference. It casts
        /// InnerRef to IRenderTarget so the call binds to the IBitmapBrush-returning member and not
        /// to the public IBitmapBrush1 version.
        /// </summary>
        PaintDotNet.Direct2D1.IBitmapBrush PaintDotNet.Direct2D1.IRenderTarget.CreateBitmapBrush(PaintDotNet.Direct2D1.IDeviceBitmap bitmap, PaintDotNet.Direct2D1.BitmapBrushProperties? bitmapBrushProperties, PaintDotNet.Direct2D1.BrushProperties? brushProperties)
            => ((PaintDotNet.Direct2D1.IRenderTarget)InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        /// <summary>
        /// Size, pixel size and format are all nullable and passed through as null when omitted.
        /// The inner target decides what to use in their place.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            PaintDotNet.Direct2D1.DevicePixelFormat? desiredPixelFormat = null,
            PaintDotNet.Direct2D1.CompatibleRenderTargetOptions options = PaintDotNet.Direct2D1.CompatibleRenderTargetOptions.None)
        {
            return InnerRef.CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        /// <summary>
        /// The default Gamma is the struct's default value, which is forwarded as is; extendMode
        /// defaults to Clamp.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<PaintDotNet.Direct2D1.GradientStopFloat> gradientStops, int startIndex, int length, Gamma colorInterpolationGamma = default, PaintDotNet.Direct2D1.ExtendMode extendMode = PaintDotNet.Direct2D1.ExtendMode.Clamp)
            => InnerRef.CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);

        /// <summary>
        /// A null size is passed through to the inner target.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.ILayer CreateLayer(SizeFloat? size = null) => InnerRef.CreateLayer(size);

        /// <summary>
        /// The gradient stop collection comes last in the argument list, after the brush
        /// properties, in both this method and the radial version below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.ILinearGradientBrush CreateLinearGradientBrush(PaintDotNet.Direct2D1.LinearGradientBrushProperties linearGradientBrushProperties, PaintDotNet.Direct2D1.BrushProperties? brushProperties, PaintDotNet.Direct2D1.IGradientStopCollection gradientStopCollection)
            => InnerRef.CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);

        /// <summary>
        /// Creates the mesh on the inner target; FillMesh below draws it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IMesh CreateMesh() => InnerRef.CreateMesh();

        /// <summary>
        /// Same argument order as the linear brush above: shape properties, then brush properties,
        /// then stops.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IRadialGradientBrush CreateRadialGradientBrush(PaintDotNet.Direct2D1.RadialGradientBrushProperties radialGradientBrushProperties, PaintDotNet.Direct2D1.BrushProperties? brushProperties, PaintDotNet.Direct2D1.IGradientStopCollection gradientStopCollection)
            => InnerRef.CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);

        /// <summary>
        /// Three CreateSharedBitmap overloads follow, selected by the first argument's type: a
        /// bitmap lock, a device bitmap or a DXGI surface. Each forwards to the matching inner
        /// overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, PaintDotNet.Direct2D1.BitmapProperties? bitmapProperties = null)
            => InnerRef.CreateSharedBitmap(bitmapLock, bitmapProperties);

        /// <summary>
        /// Device-bitmap overload; the bitmap is handed to the inner target as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IDeviceBitmap CreateSharedBitmap(PaintDotNet.Direct2D1.IDeviceBitmap bitmap, PaintDotNet.Direct2D1.BitmapProperties? bitmapProperties = null)
            => InnerRef.CreateSharedBitmap(bitmap, bitmapProperties);

        /// <summary>
        /// DXGI-surface overload of the IRenderTarget interface, with bitmapProperties defaulting
        /// to null, unlike the IDeviceBitmap1-returning overload above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.IDeviceBitmap CreateSharedBitmap(IDxgiSurface surface, PaintDotNet.Direct2D1.BitmapProperties? bitmapProperties = null)
            => InnerRef.CreateSharedBitmap(surface, bitmapProperties);

        /// <summary>
        /// Color is in 128-bit float RGBA; brushProperties may be omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D1.ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, PaintDotNet.Direct2D1.BrushProperties? brushProperties = null)
            => InnerRef.CreateSolidColorBrush(color, brushProperties);

        /// <summary>
        /// The IRenderTarget DrawBitmap has no perspective argument. It calls the IDeviceContext
        /// overload with null in that slot, so both paths reach one inner method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(PaintDotNet.Direct2D1.IDeviceBitmap bitmap, RectFloat? dstRect = null, float opacity = 1f, PaintDotNet.Direct2D1.InterpolationMode interpolationMode = PaintDotNet.Direct2D1.InterpolationMode.Linear, RectFloat? srcRect = null) 
            => ((PaintDotNet.Direct2D1.IDeviceContext)InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, null);

        /// <summary>
        /// Stroke width defaults to 1 and stroke style to null, and the same defaults appear on the
        /// other Draw methods below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, PaintDotNet.Direct2D1.IBrush brush, float strokeWidth = 1f, PaintDotNet.Direct2D1.IStrokeStyle? strokeStyle = null) => InnerRef.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);

        /// <summary>
        /// Strokes the outline only; FillGeometry below paints the interior.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, PaintDotNet.Direct2D1.IBrush brush, float strokeWidth = 1f, PaintDotNet.Direct2D1.IStrokeStyle? strokeStyle = null) => InnerRef.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);

        /// <summary>
        /// Both end points go through in the given order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, PaintDotNet.Direct2D1.IBrush brush, float strokeWidth = 1f, PaintDotNet.Direct2D1.IStrokeStyle? strokeStyle = null) => InnerRef.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);

        /// <summary>
        /// Outline counterpart of FillRectangle; the stroke is drawn by the inner target.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, PaintDotNet.Direct2D1.IBrush brush, float strokeWidth = 1f, PaintDotNet.Direct2D1.IStrokeStyle? strokeStyle = null) => InnerRef.DrawRectangle(rect, brush, strokeWidth, strokeStyle);

        /// <summary>
        /// Outline counterpart of FillRoundedRectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, PaintDotNet.Direct2D1.IBrush brush, float strokeWidth = 1f, PaintDotNet.Direct2D1.IStrokeStyle? strokeStyle = null) => InnerRef.DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);

        /// <summary>
        /// Has no default arguments, so every caller must choose the options and measuring mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, PaintDotNet.Direct2D1.IBrush defaultForegroundBrush, PaintDotNet.Direct2D1.DrawTextOptions options, TextMeasuringMode measuringMode)
        {
            InnerRef.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }

        /// <summary>
        /// The options default to EnableColorFont when the caller uses this class's static type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, PaintDotNet.Direct2D1.IBrush defaultForegroundBrush, PaintDotNet.Direct2D1.DrawTextOptions options = PaintDotNet.Direct2D1.DrawTextOptions.EnableColorFont)
        {
            InnerRef.DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }

        /// <summary>
        /// Ends the batch started by BeginDraw and returns the tag pair the inner target reports.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag Tag1, Tag Tag2) EndDraw() => InnerRef.EndDraw();

        /// <summary>
        /// Takes the color as an argument and forwards it to the inner target's Fill.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorRgba128Float clearColor) => InnerRef.Fill(clearColor);

        /// <summary>
        /// Fill counterpart of DrawEllipse.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, PaintDotNet.Direct2D1.IBrush brush) => InnerRef.FillEllipse(ellipse, brush);

        /// <summary>
        /// The opacity brush is optional and passed through as null when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, PaintDotNet.Direct2D1.IBrush brush, PaintDotNet.Direct2D1.IBrush? opacityBrush = null) => InnerRef.FillGeometry(geometry, brush, opacityBrush);

        /// <summary>
        /// Paints a mesh such as one from CreateMesh above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(PaintDotNet.Direct2D1.IMesh mesh, PaintDotNet.Direct2D1.IBrush brush) => InnerRef.FillMesh(mesh, brush);

        /// <summary>
        /// The IRenderTarget FillOpacityMask, taking an OpacityMaskContent, called on InnerRef
        /// without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(PaintDotNet.Direct2D1.IDeviceBitmap opacityMask, PaintDotNet.Direct2D1.IBrush brush, PaintDotNet.Direct2D1.OpacityMaskContent content, RectFloat? dstRect = null, RectFloat? srcRect = null) => InnerRef.FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);

        /// <summary>
        /// Fill counterpart of DrawRectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, PaintDotNet.Direct2D1.IBrush brush) => InnerRef.FillRectangle(rect, brush);

        /// <summary>
        /// Fill counterpart of DrawRoundedRectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, PaintDotNet.Direct2D1.IBrush brush) => InnerRef.FillRoundedRectangle(roundedRect, brush);

        /// <summary>
        /// Returns the same tag tuple type as EndDraw, but the proxy does not close the drawing
        /// batch here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag Tag1, Tag Tag2) Flush() => InnerRef.Flush();

        /// <summary>
        /// Reads the current text rendering parameters from the inner target.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams() => InnerRef.GetTextRenderingParams();

        /// <summary>
        /// Asks the inner target whether the given properties are supported; the proxy adds no
        /// check of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(PaintDotNet.Direct2D1.RenderTargetProperties renderTargetProperties) => InnerRef.IsSupported(renderTargetProperties);

        /// <summary>
        /// Pairs with PushAxisAlignedClip below; the proxy keeps no clip stack, so balancing the
        /// calls is the caller's job.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip() => InnerRef.PopAxisAlignedClip();

        /// <summary>
        /// Pops the layer pushed by either PushLayer overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer() => InnerRef.PopLayer();

        /// <summary>
        /// The clip rectangle and its antialias mode go through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, PaintDotNet.Direct2D1.AntialiasMode antialiasMode) => InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);

        /// <summary>
        /// The IRenderTarget PushLayer with LayerParameters; the LayerParameters1 overload above
        /// belongs to the newer interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(PaintDotNet.Direct2D1.ILayer layer, PaintDotNet.Direct2D1.LayerParameters layerParameters) => InnerRef.PushLayer(layer, layerParameters);

        /// <summary>
        /// Restores from the block that SaveDrawingState below filled; the block itself holds the
        /// saved state.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(PaintDotNet.Direct2D1.IDrawingStateBlock drawingStateBlock) => InnerRef.RestoreDrawingState(drawingStateBlock);

        /// <summary>
        /// Writes the inner target's current drawing state into the caller's block.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(PaintDotNet.Direct2D1.IDrawingStateBlock drawingStateBlock) => InnerRef.SaveDrawingState(drawingStateBlock);

        /// <summary>
        /// The nullable parameter type allows null; it is passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams? value) => InnerRef.SetTextRenderingParams(value);

        // IEffectFactory

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Interop.InteropErrorInfo TryCreateEffect(PaintDotNet.Direct2D1.EffectID effectID, out PaintDotNet.Direct2D1.IEffect? effect) => InnerRef.TryCreateEffect(effectID, out effect);

        // IFactoryProperty1

        public IDirect2DFactory1 Factory
        {
            // Returns the IDirect2DFactory1 view; the explicit IFactoryProperty.Factory below
            // returns the older factory type through a cast.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Factory;
        }

        // IFactoryProperty

        PaintDotNet.Direct2D1.IDirect2DFactory PaintDotNet.Direct2D1.IFactoryProperty.Factory
        {
            // Explicit implementation reached only through an IFactoryProperty reference; the cast
            // binds to that interface's Factory.
            [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ((PaintDotNet.Direct2D1.IFactoryProperty)InnerRef).Factory;
        }

        // IResourceCache

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef CreateResource(IResourceProvider resourceProvider) => InnerRef.CreateResource(resourceProvider);

        /// <summary>
        /// Lookup and creation both happen in the inner cache, keyed there by provider and
        /// interface type; the proxy caches nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType) => InnerRef.GetCachedOrCreateResource(resourceProvider, interfaceType);

        /// <summary>
        /// Nullable return: the inner cache returns null when nothing is cached, and no resource is
        /// created here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef? TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType) => InnerRef.TryGetCachedResource(resourceProvider, interfaceType);
    }
}
