namespace PaintDotNet.Direct2D.Proxies
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using global::PaintDotNet;
    using global::PaintDotNet.ComponentModel;
    using global::PaintDotNet.Direct2D;
    using global::PaintDotNet.DirectWrite;
    using global::PaintDotNet.Imaging;
    using global::PaintDotNet.ObjectModel;
    using global::PaintDotNet.Rendering;
    /// <summary>Provides a gated (managed, synchronized, and traceable) access to an object implementing <see cref = "IDeviceContext1" />.</summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DeviceContext1Proxy
        : ObjectRefProxy<IDeviceContext1>
        , IDeviceContext1
    {
        /// <summary>Initializes a new instance of the DeviceContext1Proxy class.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceContext1Proxy(IDeviceContext1 objectRef, ObjectRefProxyOptions proxyOptions)
            :
            base(objectRef, proxyOptions)
        {
        }

        /// <summary>Gets the Device that was used to create this object.</summary>
        public IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.Device;
            }
        }

        /// <summary>Draws an already-realized geometry.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush)
        {
            innerRefT.DrawGeometryRealization(geometryRealization, brush);
        }


        /// <summary>Creates a device-dependent representation of the fill of a geometry that can be rendered later.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance)
        {
            return ((IDeviceResourceFactory2)innerRefT).CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }


        /// <summary>Creates a device-dependent representation of the stroke of a geometry that can be rendered later.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth, IStrokeStyle strokeStyle, float? flatteningTolerance)
        {
            return ((IDeviceResourceFactory2)innerRefT).CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }


        /// <summary>Gets or sets a value that specifies how pixels are blended during text and primitive rendering.</summary>
        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.PrimitiveBlend;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                innerRefT.PrimitiveBlend = value;
            }
        }

        /// <summary>Paints an area with the brush that is specified.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect, RectFloat? srcRect)
        {
            ((IDrawingContext1)innerRefT).FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }


        /// <summary>Gets or sets the dots per inch (DPI) of the resource.</summary>
        public VectorFloat Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.Dpi;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                innerRefT.Dpi = value;
            }
        }

        /// <summary>Indicates the beginning of a series of drawing operations for an IDeviceContext object.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            innerRefT.BeginDraw();
        }


        /// <summary>Ends the drawing operations on the current IDeviceContext object.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EndDraw(out Tag tag1, out Tag tag2)
        {
            innerRefT.EndDraw(out tag1, out tag2);
        }


        /// <summary>Gets or sets a value that indicates how primitives are drawn.</summary>
        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.AntialiasMode;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                innerRefT.AntialiasMode = value;
            }
        }

        /// <summary>Gets the DPI of the drawing context.</summary>
        VectorFloat IDrawingContext.Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IDrawingContext)innerRefT).Dpi;
            }
        }


        /// <summary>Gets the size of the bitmap.</summary>
        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.PixelSize;
            }
        }


        /// <summary>Gets the size of the bitmap in device-independent units (1/96 inch).</summary>
        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.Size;
            }
        }


        /// <summary>Gets or sets the current tag for the context.</summary>
        public TupleStruct<Tag, Tag> Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.Tags;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                innerRefT.Tags = value;
            }
        }


        /// <summary>Gets or sets how text is drawn by this drawing context.</summary>
        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.TextAntialiasMode;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                innerRefT.TextAntialiasMode = value;
            }
        }

        /// <summary>
        /// The global rendering parameters override the defaults for the screen.
        /// </summary>
        public ITextRenderingParams TextRenderingParams
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.TextRenderingParams;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                innerRefT.TextRenderingParams = value;
            }
        }


        /// <summary>Gets or sets the transform of this drawing context as a 3x2 matrix.</summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.Transform;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                innerRefT.Transform = value;
            }
        }

        /// <summary>Clears the drawing area to the specified color. Additionally, resets the optional axis-aligned clip set by the PushAxisAlignedClip method.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear(ColorRgba128Float? clearColor)
        {
            ((IDrawingContext)innerRefT).Clear(clearColor);
        }


        /// <summary>Renders a section of the specified bitmap to the drawing context.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect, float opacity, BitmapInterpolationMode interpolationMode, RectFloat? srcRect)
        {
            ((IDrawingContext)innerRefT).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect);
        }


        /// <summary>Draws the outline of an ellipse that has the specified ellipse and the specified Brush.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }


        /// <summary>Draws the outline of the specified geometry.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }


        /// <summary>Draws a line that joins the two points using the specified stroke.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }


        /// <summary>Draws the outline of the specified rectangle using the specified stroke and stroke style.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }


        /// <summary>Draws the outline of the specified rounded rectangle using the specified stroke and stroke style.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }


        /// <summary>Draws the text using the specified format and default foreground brush.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, TextMeasuringMode measuringMode)
        {
            innerRefT.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }


        /// <summary>Renders a layout at a specified position using the supplied rendering properties.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options)
        {
            ((IDrawingContext)innerRefT).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }


        /// <summary>Paints the interior of the specified ellipse.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
        {
            innerRefT.FillEllipse(ellipse, brush);
        }


        /// <summary>Paints the interior of the specified geometry.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush)
        {
            ((IDrawingContext)innerRefT).FillGeometry(geometry, brush, opacityBrush);
        }


        /// <summary>Paints the interior of the specified Mesh.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush)
        {
            innerRefT.FillMesh(mesh, brush);
        }


        /// <summary>Draws the area defined by the opacity mask, using the specified Brush.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, OpacityMaskContent content, RectFloat? dstRect, RectFloat? srcRect)
        {
            ((IDrawingContext)innerRefT).FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);
        }


        /// <summary>Paints the interior of the specified rectangle.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush)
        {
            innerRefT.FillRectangle(rect, brush);
        }


        /// <summary>Paints the interior of the specified rounded rectangle.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
        {
            innerRefT.FillRoundedRectangle(roundedRect, brush);
        }


        /// <summary>Executes all pending drawing operations.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush(out Tag tag1, out Tag tag2)
        {
            innerRefT.Flush(out tag1, out tag2);
        }


        /// <summary>Queries for support of the specified interpolation mode.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInterpolationModeSupported(BitmapInterpolationMode mode)
        {
            return innerRefT.IsInterpolationModeSupported(mode);
        }


        /// <summary>Removes the last axis-aligned clip from the layer. After this method is called, the layer is no longer clipped.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            innerRefT.PopAxisAlignedClip();
        }


        /// <summary>Stops redirecting drawing operations to the current layer.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            innerRefT.PopLayer();
        }


        /// <summary>Pushes an axis-aligned clip onto the layer. Axis-aligned clips are required to have either 0 degree or 90 degree rotation. All drawing operations are clipped by this rectangle until the PopAxisAlignedClip method is called. If PushAxisAlignedClip is called multiple times, all such rectangles are intersected to determine the clip.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            innerRefT.PushAxisAlignedClip(clipRect, antialiasMode);
        }


        /// <summary>Redirects drawing operations to the specified layer and to enables the specified layer options.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
        {
            innerRefT.PushLayer(layer, layerParameters);
        }


        /// <summary>Sets the drawing state of the current drawing context. The new state is typically created by a DirectWrite object.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            innerRefT.RestoreDrawingState(drawingStateBlock);
        }


        /// <summary>Retrieves the drawing state of the current drawing context.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            innerRefT.SaveDrawingState(drawingStateBlock);
        }


        /// <summary>Returns the maximum supported height or width, in pixels, of any single bitmap that can be drawn to a drawing context.</summary>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.MaximumBitmapSize;
            }
        }


        /// <summary>Gets a value that specifies the pixel format and alpha mode of the surface of this drawing context.</summary>
        public Direct2DPixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.PixelFormat;
            }
        }


        /// <summary>Creates a bitmap brush that uses the specified bitmap as its source.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }


        /// <summary>Creates an IDeviceBitmapRenderTarget that is compatible width the IDeviceBitmapRenderTarget that is used to create the instance of IDeviceBitmapRenderTarget. The new IDeviceBitmapRenderTarget is optimized for the rendering device (CPU or GPU) used by the parent, supports the desired pixel format and alpha mode, and has at least the requested pixel size.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize, SizeInt32? desiredPixelSize, Direct2DPixelFormat? desiredPixelFormat, CompatibleRenderTargetOptions options)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }


        /// <summary>Creates a bitmap from the specified source data.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmap(SizeInt32 size, nint srcData, int stride, BitmapProperties bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateDeviceBitmap(size, srcData, stride, bitmapProperties);
        }


        /// <summary>Creates a device context bitmap from an existing WIC bitmap source (see Creating A Direct2D Bitmap From A WIC Bitmap).</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmapFromBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateDeviceBitmapFromBitmap(bitmapSource, bitmapProperties);
        }


        /// <summary>Creates the gradient stops to be used within a gradient brush.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> gradientStops, int startIndex, int length, Gamma? colorInterpolationGamma, ExtendMode? extendMode)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }


        /// <summary>Creates a layer resource that can be used on any DeviceContext.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateLayer(size);
        }


        /// <summary>Creates an ILinearGradientBrush.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }


        /// <summary>Creates an empty Direct2D mesh that can be populated with triangles.  For more info on meshes, see ID2D1Mesh in the SDK.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return innerRefT.CreateMesh();
        }


        /// <summary>Creates an IRadialGradientBrush.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }


        /// <summary>Creates a new device bitmap that shares data with another Direct2D device context, Direct3D, DXGI, or WIC resource. The bitmap can be accessed by using its shared handle or through the underlying surface represented by the bitmap.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateSharedBitmap(bitmap, bitmapProperties);
        }


        /// <summary>Creates a new device bitmap that shares data with another Direct2D device context, Direct3D, DXGI, or WIC resource. The bitmap can be accessed by using its shared handle or through the underlying surface represented by the bitmap.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateSharedBitmap(bitmapLock, bitmapProperties);
        }


        /// <summary>Creates an ISolidColorBrush.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateSolidColorBrush(color, brushProperties);
        }


        /// <summary>Determines whether this render target type is supported by the current implementation of Direct2D.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
        {
            return innerRefT.IsSupported(renderTargetProperties);
        }


        /// <summary>Gets the factory used to create this resource.</summary>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.Factory;
            }
        }


        /// <summary>Specifies whether this given factory supports resource caching.</summary>
        public bool SupportsResourceCaching
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return innerRefT.SupportsResourceCaching;
            }
        }


        /// <summary>Gets a cached instance of a resource. If the resource is not already cached, returns a new instance of the resource from the given resource source. This follows a COM-like convention for the return value's reference count. That means the value will have a reference count of one on behalf of the caller.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(IResourceSource resourceSource, Type interfaceType)
        {
            return innerRefT.GetCachedOrCreateResource(resourceSource, interfaceType);
        }


        /// <summary>Attempts to get a cached resource. Does not create a new resource if the resource is not cached.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef TryGetCachedResource(IResourceSource resourceSource, Type interfaceType)
        {
            return innerRefT.TryGetCachedResource(resourceSource, interfaceType);
        }


    }
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class DeviceContextProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DeviceContextProxy((IDeviceContext)objectRef, proxyOptions);
        }
    }
}
