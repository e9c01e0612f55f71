/*
 * Exposes an IDeviceContext2 as every interface in the Direct2D device-context chain by forwarding
 * each call to InnerRef, which comes from the ObjectRefProxy base. Each method and property body
 * is a single call or assignment on InnerRef, so results, out values and exceptions come straight
 * from that object. Where IDeviceContext2, IDeviceContext1, IDeviceContext and IRenderTarget
 * declare members with the same name, InnerRef is cast to one interface so each overload reaches
 * the matching declaration. The class declares no fields of its own, so ordering rules such as
 * BeginDraw before EndDraw, or balanced push and pop of clips and layers, are left to the object
 * behind InnerRef.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Lists every interface in the chain, from IDeviceContext2 down to IDisposable, so the proxy
    /// can be passed wherever any of them is expected. Members whose names clash between interfaces
    /// are handled below by explicit implementations or by casts on InnerRef.
    /// </summary>
    public class DeviceContext2Proxy : ObjectRefProxy<IDeviceContext2>, IDeviceContext2, IDeviceContext1, IDeviceContext, IRenderTarget, IResource, IObjectRef, IDisposable, IIsDisposed, IFactoryProperty1, IFactoryProperty, IEffectFactory
    {
        /// <summary>
        /// Hands both arguments to the base constructor unchanged and does no work of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceContext2Proxy(IDeviceContext2 objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The public PrimitiveBlend goes through InnerRef with no cast. The two explicit
        /// PrimitiveBlend implementations further down serve callers that hold the proxy as
        /// IDeviceContext1 or IDeviceContext.
        /// </summary>
        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.PrimitiveBlend;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.PrimitiveBlend = value;
            }
        }

        /// <summary>
        /// The result is returned exactly as InnerRef gives it. Like every creation method here,
        /// this method does not wrap the new object in another proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageSourceFromBitmapSource CreateImageSourceFromBitmapSource(IBitmapSource bitmapSource, ImageSourceLoadingOptions options, AlphaMode alphaMode)
        {
            return this.InnerRef.CreateImageSourceFromBitmapSource(bitmapSource, options, alphaMode);
        }

        /// <summary>
        /// Source and properties pass through unchanged, so any checks on them happen behind
        /// InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformedImageSource CreateTransformedImageSource(IImageSource source, TransformedImageSourceProperties properties)
        {
            return this.InnerRef.CreateTransformedImageSource(source, properties);
        }

        /// <summary>
        /// This explicit implementation is reached only when the proxy is used through an
        /// IDeviceContext1 reference. Because of the cast, its getter and setter reach the
        /// IDeviceContext1 member behind InnerRef rather than the public property above.
        /// </summary>
        PrimitiveBlend IDeviceContext1.PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IDeviceContext1)this.InnerRef).PrimitiveBlend;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                ((IDeviceContext1)this.InnerRef).PrimitiveBlend = value;
            }
        }

        /// <summary>
        /// A null flatteningTolerance, which is the default, is forwarded as null, so choosing a
        /// tolerance is left to the wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = default)
        {
            return ((IDeviceContext1)this.InnerRef).CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        /// <summary>
        /// Defaults are stroke width 1, no stroke style and null tolerance. The cast binds the call
        /// to the IDeviceContext1 declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1, IStrokeStyle strokeStyle = default, float? flatteningTolerance = default)
        {
            return ((IDeviceContext1)this.InnerRef).CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        /// <summary>
        /// Takes a realization, such as one returned by the two methods above, and passes it with
        /// the brush to InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush)
        {
            this.InnerRef.DrawGeometryRealization(geometryRealization, brush);
        }

        /// <summary>
        /// This property is read-only and returns the device as InnerRef gives it, not as a proxy.
        /// </summary>
        public IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Device;
            }
        }

        /// <summary>
        /// Follows the same pattern as the IDeviceContext1 version. It serves callers holding an
        /// IDeviceContext reference and casts InnerRef so that the access lands on that interface's
        /// member.
        /// </summary>
        PrimitiveBlend IDeviceContext.PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IDeviceContext)this.InnerRef).PrimitiveBlend;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                ((IDeviceContext)this.InnerRef).PrimitiveBlend = value;
            }
        }

        /// <summary>
        /// Both get and set act directly on InnerRef, so nothing is cached here.
        /// </summary>
        public RenderingControls RenderingControls
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.RenderingControls;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.RenderingControls = value;
            }
        }

        /// <summary>
        /// A value set here is stored only behind InnerRef, and the getter reads it back from
        /// there.
        /// </summary>
        public UnitMode UnitMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.UnitMode;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.UnitMode = value;
            }
        }

        /// <summary>
        /// Pointer, stride and size reach InnerRef unchanged. This method neither reads nor copies
        /// the source buffer, so the buffer must stay valid for the length of the call. Because it
        /// takes BitmapProperties1, this overload binds through IDeviceContext and yields
        /// IDeviceBitmap1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap1 CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties1 bitmapProperties)
        {
            return ((IDeviceContext)this.InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        /// <summary>
        /// Of the two CreateBitmap overloads that take a bitmap source, this one is chosen for a
        /// BitmapProperties1 argument, and it returns IDeviceBitmap1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateBitmap(IBitmapSource bitmapSource, BitmapProperties1? bitmapProperties = default)
        {
            return ((IDeviceContext)this.InnerRef).CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// Returns IBitmapBrush1. C# cannot overload on return type alone, so the IRenderTarget
        /// version with the same parameters is implemented explicitly further down.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush1 CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties = default, BrushProperties? brushProperties = default)
        {
            return ((IDeviceContext)this.InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <summary>
        /// Forwards with no cast and returns the command list from InnerRef as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList()
        {
            return this.InnerRef.CreateCommandList();
        }

        /// <summary>
        /// startIndex and length pass through unchanged, so any range check against the list
        /// happens behind InnerRef. This overload, which takes colour spaces and buffer precision,
        /// binds to IDeviceContext; the shorter Gamma-based overload further down binds to
        /// IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection1 CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> straightAlphaGradientStops, int startIndex, int length, ColorSpace preInterpolationSpace, ColorSpace postInterpolationSpace, BufferPrecision bufferPrecision, ExtendMode extendMode, ColorInterpolationMode colorInterpolationMode)
        {
            return ((IDeviceContext)this.InnerRef).CreateGradientStopCollection(straightAlphaGradientStops, startIndex, length, preInterpolationSpace, postInterpolationSpace, bufferPrecision, extendMode, colorInterpolationMode);
        }

        /// <summary>
        /// brushProperties defaults to null and is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(IDeviceImage image, ImageBrushProperties imageBrushProperties, BrushProperties? brushProperties = default)
        {
            return ((IDeviceContext)this.InnerRef).CreateImageBrush(image, imageBrushProperties, brushProperties);
        }

        /// <summary>
        /// This overload has no default for bitmapProperties. A call that passes only a surface
        /// therefore resolves to the IRenderTarget overload further down, whose parameter is
        /// optional.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateSharedBitmap(IDxgiSurface surface, BitmapProperties1? bitmapProperties)
        {
            return ((IDeviceContext)this.InnerRef).CreateSharedBitmap(surface, bitmapProperties);
        }

        /// <summary>
        /// This is the six-parameter form that takes perspectiveTransform. The five-parameter form
        /// further down reaches the same IDeviceContext member with a null transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect = default, float opacity = 1, InterpolationMode interpolationMode = InterpolationMode.Linear, RectFloat? srcRect = default, Matrix4x4Float? perspectiveTransform = default)
        {
            ((IDeviceContext)this.InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, perspectiveTransform);
        }

        /// <summary>
        /// Defaults are Linear interpolation and SourceOver compositing. A null target offset or
        /// image rectangle is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(IDeviceImage image, Point2Float? targetOffset = default, RectFloat? imageRect = default, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            ((IDeviceContext)this.InnerRef).DrawImage(image, targetOffset, imageRect, interpolationMode, compositeMode);
        }

        /// <summary>
        /// This form has no OpacityMaskContent and is bound to IDeviceContext; the form that takes
        /// content binds to IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect = default, RectFloat? srcRect = default)
        {
            ((IDeviceContext)this.InnerRef).FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }

        /// <summary>
        /// Returns whatever rectangle InnerRef computes, with no transform applied here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(IDeviceImage image)
        {
            return this.InnerRef.GetImageLocalBounds(image);
        }

        /// <summary>
        /// Uses a separate call on InnerRef from the local-bounds method above, so the two results
        /// can differ.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(IDeviceImage image)
        {
            return this.InnerRef.GetImageWorldBounds(image);
        }

        /// <summary>
        /// GetTarget and SetTarget both go to InnerRef, so a target set through the proxy is the
        /// one read back.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetTarget()
        {
            return this.InnerRef.GetTarget();
        }

        /// <summary>
        /// The effect, the input index and the rectangle all pass through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(IEffect effect, int input, RectFloat inputRect)
        {
            this.InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        /// <summary>
        /// Support queries are answered by InnerRef on every call, and their results are not
        /// stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        {
            return this.InnerRef.IsBufferPrecisionSupported(bufferPrecision);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(DxgiFormat format)
        {
            return this.InnerRef.IsDxgiFormatSupported(format);
        }

        /// <summary>
        /// This LayerParameters1 overload is bound to IDeviceContext; the LayerParameters overload
        /// lower down binds to IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters1 layerParameters)
        {
            ((IDeviceContext)this.InnerRef).PushLayer(layer, layerParameters);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(IDeviceImage target)
        {
            this.InnerRef.SetTarget(target);
        }

        /// <summary>
        /// Reads and writes go straight to InnerRef, like the other state properties in this group.
        /// </summary>
        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.AntialiasMode;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.AntialiasMode = value;
            }
        }

        /// <summary>
        /// DPI is a Vector2Float and is forwarded in both directions without change.
        /// </summary>
        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Dpi;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Dpi = value;
            }
        }

        /// <summary>
        /// Read-only limits and sizes in this group come from InnerRef on each access.
        /// </summary>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.MaximumBitmapSize;
            }
        }

        public DevicePixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.PixelFormat;
            }
        }

        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.PixelSize;
            }
        }

        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Size;
            }
        }

        /// <summary>
        /// The pair of Tag values is read and written as a tuple on InnerRef. EndDraw and Flush
        /// return the same tuple type.
        /// </summary>
        public (Tag, Tag) Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Tags;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Tags = value;
            }
        }

        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.TextAntialiasMode;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.TextAntialiasMode = value;
            }
        }

        /// <summary>
        /// The matrix is handed over by value in both directions, with no composition or check done
        /// here.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Transform;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Transform = value;
            }
        }

        /// <summary>
        /// BeginDraw and EndDraw reach InnerRef with nothing recorded in between, so this class
        /// adds no check that they are paired.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            this.InnerRef.BeginDraw();
        }

        /// <summary>
        /// This forwards the parameterless Clear; Fill, further down, is the form that takes a
        /// colour.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            this.InnerRef.Clear();
        }

        /// <summary>
        /// This BitmapProperties overload is bound to IRenderTarget and returns IDeviceBitmap
        /// rather than IDeviceBitmap1. The pointer and stride pass through just as in the other
        /// unsafe overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties bitmapProperties)
        {
            return ((IRenderTarget)this.InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties = default)
        {
            return ((IRenderTarget)this.InnerRef).CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// This is explicit because the public CreateBitmapBrush above has the same parameters but
        /// returns IBitmapBrush1. It is reached only through an IRenderTarget reference, and the
        /// cast sends it to that interface's member.
        /// </summary>
        IBitmapBrush IRenderTarget.CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties)
        {
            return ((IRenderTarget)this.InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <summary>
        /// All three desired values default to null and are forwarded as null, with options
        /// defaulting to None.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize = default, SizeInt32? desiredPixelSize = default, DevicePixelFormat? desiredPixelFormat = default, CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
        {
            return ((IRenderTarget)this.InnerRef).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        /// <summary>
        /// This is the Gamma form of the stop collection, with StandardRgb gamma and Clamp extend
        /// mode as defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> gradientStops, int startIndex, int length, Gamma colorInterpolationGamma = Gamma.StandardRgb, ExtendMode extendMode = ExtendMode.Clamp)
        {
            return ((IRenderTarget)this.InnerRef).CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }

        /// <summary>
        /// A null size, which is the default, is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = default)
        {
            return ((IRenderTarget)this.InnerRef).CreateLayer(size);
        }

        /// <summary>
        /// brushProperties has no default here, so a caller who wants none must pass null
        /// explicitly; the radial brush below works the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return ((IRenderTarget)this.InnerRef).CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return this.InnerRef.CreateMesh();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return ((IRenderTarget)this.InnerRef).CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <summary>
        /// The three CreateSharedBitmap overloads that bind to IRenderTarget differ only in source
        /// type: a bitmap lock, a device bitmap or a DXGI surface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = default)
        {
            return ((IRenderTarget)this.InnerRef).CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = default)
        {
            return ((IRenderTarget)this.InnerRef).CreateSharedBitmap(bitmap, bitmapProperties);
        }

        /// <summary>
        /// Because of its optional parameter, this overload also takes calls that pass only a
        /// surface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDxgiSurface surface, BitmapProperties? bitmapProperties = default)
        {
            return ((IRenderTarget)this.InnerRef).CreateSharedBitmap(surface, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties = default)
        {
            return ((IRenderTarget)this.InnerRef).CreateSolidColorBrush(color, brushProperties);
        }

        /// <summary>
        /// Implements the five-parameter DrawBitmap by forwarding to the IDeviceContext
        /// six-parameter member with a null perspective transform. For example, DrawBitmap(b, r,
        /// 0.5f) arrives there as (b, r, 0.5f, Linear, null, null).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect = default, float opacity = 1, InterpolationMode interpolationMode = InterpolationMode.Linear, RectFloat? srcRect = default)
        {
            ((IDeviceContext)this.InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, default(Matrix4x4Float?));
        }

        /// <summary>
        /// Stroke methods in this group default to width 1 and no stroke style, and each binds to
        /// IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            ((IRenderTarget)this.InnerRef).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            ((IRenderTarget)this.InnerRef).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            ((IRenderTarget)this.InnerRef).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            ((IRenderTarget)this.InnerRef).DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1, IStrokeStyle strokeStyle = default)
        {
            ((IRenderTarget)this.InnerRef).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// All six arguments are required here. By contrast, DrawTextLayout below defaults its
        /// options to EnableColorFont.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, TextMeasuringMode measuringMode)
        {
            this.InnerRef.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            ((IRenderTarget)this.InnerRef).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }

        /// <summary>
        /// Returns the pair of tags from InnerRef as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) EndDraw()
        {
            return this.InnerRef.EndDraw();
        }

        /// <summary>
        /// The colour is forwarded unchanged to InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorRgba128Float clearColor)
        {
            this.InnerRef.Fill(clearColor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
        {
            this.InnerRef.FillEllipse(ellipse, brush);
        }

        /// <summary>
        /// A null opacityBrush, which is the default, is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush = null)
        {
            ((IRenderTarget)this.InnerRef).FillGeometry(geometry, brush, opacityBrush);
        }

        /// <summary>
        /// Takes a mesh, such as one returned by CreateMesh above, and passes it to InnerRef with
        /// the brush.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush)
        {
            this.InnerRef.FillMesh(mesh, brush);
        }

        /// <summary>
        /// This form takes OpacityMaskContent and is bound to IRenderTarget; the form without it
        /// binds to IDeviceContext.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, OpacityMaskContent content, RectFloat? dstRect = default, RectFloat? srcRect = default)
        {
            ((IRenderTarget)this.InnerRef).FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush)
        {
            this.InnerRef.FillRectangle(rect, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
        {
            this.InnerRef.FillRoundedRectangle(roundedRect, brush);
        }

        /// <summary>
        /// Returns the same tuple type as EndDraw, straight from InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) Flush()
        {
            return this.InnerRef.Flush();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams()
        {
            return this.InnerRef.GetTextRenderingParams();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
        {
            return this.InnerRef.IsSupported(renderTargetProperties);
        }

        /// <summary>
        /// The pop and push methods go straight through. No clip or layer stack is kept here, so
        /// unmatched calls reach InnerRef unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            this.InnerRef.PopAxisAlignedClip();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            this.InnerRef.PopLayer();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            this.InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        /// <summary>
        /// This LayerParameters overload is bound to IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
        {
            ((IRenderTarget)this.InnerRef).PushLayer(layer, layerParameters);
        }

        /// <summary>
        /// The state block supplied by the caller is forwarded, and no reference to it is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            this.InnerRef.RestoreDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            this.InnerRef.SaveDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams value)
        {
            this.InnerRef.SetTextRenderingParams(value);
        }

        /// <summary>
        /// The out parameter is passed straight to the inner call, which assigns it. The returned
        /// InteropErrorInfo comes from that call too, so a failure is reported through the return
        /// value and is not turned into an exception here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect effect)
        {
            return this.InnerRef.TryCreateEffect(effectID, out effect);
        }

        /// <summary>
        /// The public Factory is the IDirect2DFactory1 form; the explicit IFactoryProperty version
        /// below returns IDirect2DFactory.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Factory;
            }
        }

        /// <summary>
        /// Reached only through an IFactoryProperty reference; the cast makes it read that
        /// interface's member behind InnerRef.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IFactoryProperty)this.InnerRef).Factory;
            }
        }
    }
}
