/*
 * Exposes a managed IDeviceContext to native code as an ID2D1RenderTarget COM object, with this
 * struct acting as the callable wrapper around it. Each public method is a vtable entry that
 * forwards to a static generic Impl method taking the wrapper by ref, so any unmanaged struct
 * implementing IComGetObject<IDeviceContext> can reuse the same logic. An Impl fetches the device
 * context with GetObject and converts raw D2D1, DXGI and DirectWrite pointers into managed types,
 * mostly by reading the same memory as a matching managed struct. It then calls the device context
 * and hands any created object back through GetIUnknown. The Impl methods catch exceptions, pass
 * them to SetException and return either the exception's HResult or a default value, and Register
 * runs at module load to make the wrapper factory known to ComObject.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PointerToolkit;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using RectFloat = PaintDotNet.Rendering.RectFloat;
using ComObject = PaintDotNet.Interop.ComObject;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1RenderTarget, IDeviceContext>]
internal unsafe partial struct CD2D1RenderTargetCcw
{
    /// <summary>
    /// ID2D1RenderTarget inherits GetFactory from ID2D1Resource, so this entry reuses the resource
    /// wrapper's implementation, passing this struct as the generic self.
    /// </summary>
    public unsafe void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);
    }

    /// <summary>
    /// Native entry for CreateBitmap; all the work happens in CreateBitmapImpl, which receives this
    /// wrapper by reference as its generic self.
    /// </summary>
    public unsafe HRESULT CreateBitmap(
        D2D_SIZE_U size,
        void* srcData,
        uint pitch,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        return CreateBitmapImpl(ref this, size, srcData, pitch, bitmapProperties, bitmap);
    }

    /// <summary>
    /// Builds a device bitmap from optional raw pixels and returns it as an ID2D1Bitmap. If
    /// validation fails, the output slot is never written. Once validation passes, the slot is set
    /// to null first, so every later failure leaves the caller holding null rather than leftover
    /// memory.
    /// </summary>
    internal static unsafe HRESULT CreateBitmapImpl<TSelf>(
        ref TSelf self,
        D2D_SIZE_U size,
        void* srcData,
        uint pitch,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        // Every failure after this point, argument validation included, leaves through the catch
        // below as an HRESULT.
        try
        {
            // Unlike CreateBitmapFromWicBitmap, this path needs bitmapProperties, because
            // ConvertBitmapProperties dereferences it.
            Validate.Begin()
                .IsNotNull(bitmapProperties)
                .IsNotNull(bitmap)
                .Check();

            *bitmap = null;

            // GetObject on the generic self yields the IDeviceContext that this wrapper stands
            // for.
            var deviceContext = self.GetObject();
#pragma warning disable IDE0008 // The proper type is used
            // Reinterprets the unsigned D2D size as SizeInt32 without a range check, so a
            // dimension above int.MaxValue comes through as a negative value.
            var outSize = *(SizeInt32*)&size;
#pragma warning restore IDE0008
            // A pitch above int.MaxValue throws OverflowException, which is returned as its
            // HResult.
            var outDestinationStride = checked((int)pitch);
            // Properties are converted after the stride, so a pitch above int.MaxValue fails
            // before the properties struct is read at all.
            var outBitmapProperties = ConvertBitmapProperties(bitmapProperties);
            // srcData is not checked and goes to the device context as given, with the stride as
            // the byte distance between rows; for a tightly packed row of 100 pixels at 4 bytes
            // each, pitch is 400.
            using var outBitmap = deviceContext.CreateBitmap(outSize, srcData, outDestinationStride, in outBitmapProperties);

            // The interface is written into the caller's slot while outBitmap is still alive. The
            // using declaration disposes this method's reference only when the method returns,
            // after the write, and ThrowOnError sends a failed write into the same catch.
            outBitmap.GetIUnknown(bitmap).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            // SetException receives the exception before its HResult becomes the return value, so
            // the failure reaches native code as a COM error code instead of unwinding into it.
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// These numbered private methods forward to the public ones. They appear to map extra vtable
    /// slots onto the same implementation.
    /// </summary>
    private unsafe HRESULT CreateBitmap1(
        D2D_SIZE_U size,
        void* srcData,
        uint pitch,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        // Routing through the public method keeps this slot in step with any change made to
        // CreateBitmap.
        return CreateBitmap(size, srcData, pitch, bitmapProperties, bitmap);
    }

    /// <summary>
    /// Native entry for CreateBitmapFromWicBitmap, forwarding to the generic implementation with
    /// this wrapper as self.
    /// </summary>
    public unsafe HRESULT CreateBitmapFromWicBitmap(
        IWICBitmapSource* wicBitmapSource,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        return CreateBitmapFromWicBitmapImpl(ref this, wicBitmapSource, bitmapProperties, bitmap);
    }

    /// <summary>
    /// Uploads a WIC bitmap source into a new device bitmap. Validation covers only the source and
    /// the output slot; bitmapProperties may be null.
    /// </summary>
    internal static unsafe HRESULT CreateBitmapFromWicBitmapImpl<TSelf>(
        ref TSelf self,
        IWICBitmapSource* wicBitmapSource,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.Begin()
                .IsNotNull(wicBitmapSource)
                .IsNotNull(bitmap)
                .Check();

            *bitmap = null;

            // The wrapped source is disposed by its using declaration when the method exits, which
            // is after the device bitmap has been created from it.
            using var sourceBitmapSource = ComObjectRef.CreateRef<IBitmapSource>(wicBitmapSource).NotNull();
            // A null properties pointer is passed on as null rather than as default properties.
            BitmapProperties? outBitmapProperties = bitmapProperties is null ? null : ConvertBitmapProperties(bitmapProperties);
            var deviceContext = self.GetObject();
            // The nullable properties travel by in reference, so a null value reaches the device
            // context unchanged.
            using var outBitmap = deviceContext.CreateBitmap(sourceBitmapSource, in outBitmapProperties);
            // Until this write succeeds, the caller's slot still holds the null stored above.
            outBitmap.GetIUnknown(bitmap).ThrowOnError();

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// A second slot for the same operation, routed through the public method.
    /// </summary>
    private unsafe HRESULT CreateBitmapFromWicBitmap1(
        IWICBitmapSource* wicBitmapSource,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        return CreateBitmapFromWicBitmap(wicBitmapSource, bitmapProperties, bitmap);
    }

    /// <summary>
    /// Native entry for CreateSharedBitmap; riid tells the implementation how to interpret data.
    /// </summary>
    public unsafe HRESULT CreateSharedBitmap(
        Guid* riid,
        void* data,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        return CreateSharedBitmapImpl(ref this, riid, data, bitmapProperties, bitmap);
    }

    /// <summary>
    /// Creates a bitmap backed by an existing object instead of new pixel memory. riid, data and
    /// the output slot are required, and bitmapProperties is optional on every branch.
    /// </summary>
    internal static unsafe HRESULT CreateSharedBitmapImpl<TSelf>(
        ref TSelf self,
        Guid* riid,
        void* data,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // All three required pointers are checked in one batch before the output slot is
            // touched.
            Validate.Begin()
                .IsNotNull(riid)
                .IsNotNull(data)
                .IsNotNull(bitmap)
                .Check();

            *bitmap = null;

            // Reinterprets the caller's D2D1 struct in place. SharedBitmapProperties must keep the
            // same layout as D2D1_BITMAP_PROPERTIES.
            SharedBitmapProperties? bitmapProperties1 = bitmapProperties is null ? null : *(SharedBitmapProperties*)bitmapProperties;

            // Assigned on each branch that continues past the if chain. The branch for an unknown
            // riid returns early, so the using block below always has a bitmap to dispose.
            IDeviceBitmap outBitmap;

            // The riid says what data points to. ID2D1Bitmap and ID2D1Bitmap1 share a path; any
            // other interface than those, IWICBitmapLock and IDXGISurface gets E_INVALIDARG
            // without throwing.
            if (*riid == (Guid)TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Bitmap>()
                || *riid == (Guid)TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Bitmap1>())
            {
                // data is taken to be the bitmap interface itself; ID2D1Bitmap1 callers reach the
                // same IDeviceBitmap wrapper because ID2D1Bitmap1 derives from ID2D1Bitmap.
                using var sourceBitmap = ComObjectRef.CreateRef<IDeviceBitmap>(data).NotNull();
                outBitmap = self.GetObject().CreateSharedBitmap(sourceBitmap, in bitmapProperties1);
            }
            else if (*riid == (Guid)TerraFX.Interop.Windows.Windows.__uuidof<IWICBitmapLock>())
            {
                // data is taken to be a WIC bitmap lock and is wrapped as IBitmapLock for the
                // shared-bitmap call.
                using var sourceBitmapLock = ComObjectRef.CreateRef<IBitmapLock>(data).NotNull();
                outBitmap = self.GetObject().CreateSharedBitmap(sourceBitmapLock, in bitmapProperties1);
            }
            else if (*riid == (Guid)TerraFX.Interop.Windows.Windows.__uuidof<IDXGISurface>())
            {
                using var sourceSurface = ComObjectRef.CreateRef<IDxgiSurface>(data).NotNull();
                // The DXGI surface path needs full BitmapProperties instead of the shared-bitmap
                // form, so it converts separately; a null properties pointer stays null.
                BitmapProperties? outBitmapProperties = bitmapProperties is null ? null : ConvertBitmapProperties(bitmapProperties);
                // The surface goes to CreateBitmapFromDxgiSurface rather than CreateSharedBitmap;
                // the reference held by sourceSurface is disposed when this block ends.
                outBitmap = self.GetObject().CreateBitmapFromDxgiSurface(sourceSurface, in outBitmapProperties);
            }
            else
            {
                // The output slot was cleared earlier, so the caller sees null together with
                // E_INVALIDARG, and this path never reaches SetException.
                return HRESULT.E_INVALIDARG;
            }

            // The created bitmap is disposed once GetIUnknown has written its interface to the
            // caller. The caller's interface stays valid after this local reference is released.
            using (outBitmap)
            {
                // ThrowOnError sends a failed write to the catch, and the using block still
                // disposes outBitmap on the way out.
                outBitmap.GetIUnknown(bitmap).ThrowOnError();
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Native entry for CreateBitmapBrush.
    /// </summary>
    public unsafe HRESULT CreateBitmapBrush(
        ID2D1Bitmap* bitmap,
        D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1BitmapBrush** bitmapBrush)
    {
        return CreateBitmapBrushImpl(ref this, bitmap, bitmapBrushProperties, brushProperties, bitmapBrush);
    }

    /// <summary>
    /// Builds a bitmap brush from a bitmap together with optional bitmap-brush and brush
    /// properties.
    /// </summary>
    internal static unsafe HRESULT CreateBitmapBrushImpl<TSelf>(
        ref TSelf self,
        ID2D1Bitmap* bitmap,
        D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1BitmapBrush** bitmapBrush)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // Only the output slot is validated; the bitmap pointer and both properties pointers
            // may be null.
            Validate.IsNotNull(bitmapBrush);

            *bitmapBrush = null;

            // A null bitmap pointer is not rejected here; it is passed to CreateBitmapBrush as is.
            using var sourceBitmap = ComObjectRef.CreateRef<IDeviceBitmap>(bitmap);
            var deviceContext = self.GetObject();
            // deviceBitmap is a second name for the same wrapped reference, so disposal stays with
            // the using declaration on sourceBitmap.
            var deviceBitmap = sourceBitmap;
            // Each properties pointer converts to null when it is absent, so omitted properties
            // reach CreateBitmapBrush as null values.
            var outBitmapBrushProperties = ConvertBitmapBrushProperties(bitmapBrushProperties);
            var outBrushProperties = ConvertBrushProperties(brushProperties);
            using var outBitmapBrush = deviceContext.CreateBitmapBrush(deviceBitmap, in outBitmapBrushProperties, in outBrushProperties);

            // The brush interface is written out before outBitmapBrush is disposed at method exit.
            outBitmapBrush.GetIUnknown(bitmapBrush).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Extra slot for CreateBitmapBrush, routed through the public method.
    /// </summary>
    private unsafe HRESULT CreateBitmapBrush2(
        ID2D1Bitmap* bitmap,
        D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1BitmapBrush** bitmapBrush)
    {
        return CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties, bitmapBrush);
    }

    /// <summary>
    /// Native entry for CreateSolidColorBrush.
    /// </summary>
    public unsafe HRESULT CreateSolidColorBrush(
        DXGI_RGBA* color,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1SolidColorBrush** solidColorBrush)
    {
        return CreateSolidColorBrushImpl(ref this, color, brushProperties, solidColorBrush);
    }

    /// <summary>
    /// Builds a solid brush from a required color and optional brush properties.
    /// </summary>
    internal static unsafe HRESULT CreateSolidColorBrushImpl<TSelf>(
        ref TSelf self,
        DXGI_RGBA* color,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1SolidColorBrush** solidColorBrush)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // color is required here, whereas Clear accepts a null color pointer.
            Validate.Begin()
                .IsNotNull(color)
                .IsNotNull(solidColorBrush)
                .Check();

            *solidColorBrush = null;

            var deviceContext = self.GetObject();
#pragma warning disable IDE0008 // The proper type is used
            // Reinterprets in place; ColorRgba128Float must match the four-float layout of
            // DXGI_RGBA.
            var color1 = Unsafe.As<DXGI_RGBA, ColorRgba128Float>(ref *color);
#pragma warning restore IDE0008
            // A null brushProperties pointer becomes null; this method does not replace it with
            // defaults.
            var outBrushProperties = ConvertBrushProperties(brushProperties);
            // color1 is a copy taken from the caller's struct, so the caller's memory is not read
            // again after that line.
            using var outSolidColorBrush = deviceContext.CreateSolidColorBrush(color1, in outBrushProperties);

            // The brush reaches the caller only through this write; until then the slot holds
            // null.
            outSolidColorBrush.GetIUnknown(solidColorBrush).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Extra slot for CreateSolidColorBrush.
    /// </summary>
    private unsafe HRESULT CreateSolidColorBrush1(
        DXGI_RGBA* color,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1SolidColorBrush** solidColorBrush)
    {
        return CreateSolidColorBrush(color, brushProperties, solidColorBrush);
    }

    /// <summary>
    /// Native entry for CreateGradientStopCollection.
    /// </summary>
    public unsafe HRESULT CreateGradientStopCollection(
        D2D1_GRADIENT_STOP* gradientStops,
        uint gradientStopsCount,
        D2D1_GAMMA colorInterpolationGamma,
        D2D1_EXTEND_MODE extendMode,
        ID2D1GradientStopCollection** gradientStopCollection)
    {
        return CreateGradientStopCollectionImpl(
            ref this,
            gradientStops,
            gradientStopsCount,
            colorInterpolationGamma,
            extendMode,
            gradientStopCollection);
    }

    /// <summary>
    /// Wraps the caller's stop array in a span, without copying it, and asks the device context for
    /// a stop collection. For example, three stops give a span of three GradientStop values over
    /// the caller's memory, which must stay valid until the call returns.
    /// </summary>
    internal static unsafe HRESULT CreateGradientStopCollectionImpl<TSelf>(
        ref TSelf self,
        D2D1_GRADIENT_STOP* gradientStops,
        uint gradientStopsCount,
        D2D1_GAMMA colorInterpolationGamma,
        D2D1_EXTEND_MODE extendMode,
        ID2D1GradientStopCollection** gradientStopCollection)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The output slot is validated and cleared before the stops, so a null output pointer
            // fails first.
            Validate.IsNotNull(gradientStopCollection);
            *gradientStopCollection = null;

            // A zero count allows a null stops pointer, which then yields an empty span.
            if (gradientStopsCount != 0)
            {
                // A nonzero count with a null stops pointer fails here, before any span over null
                // memory could be formed.
                Validate.IsNotNull(gradientStops);
            }

            var deviceContext = self.GetObject();

            // A count above int.MaxValue throws OverflowException here, after the null check.
            var stops = new ReadOnlySpan<GradientStop>(gradientStops, checked((int)gradientStopsCount));

#pragma warning disable IDE0008 // The proper type is used
            // The enum values are cast directly, so the Gamma and ExtendMode values must match
            // D2D1_GAMMA and D2D1_EXTEND_MODE.
            var convertedColorInterpolationGamma = (Gamma)colorInterpolationGamma;
            // convertedColorInterpolationGamma is cast again to GradientStopGamma at the call, so
            // the value must survive both casts unchanged.
            var convertedExtendMode = (ExtendMode)extendMode;
#pragma warning restore IDE0008

            // The span views D2D1_GRADIENT_STOP memory as GradientStop, so the two structs need
            // the same size and layout.
            using var outGradientStopCollection = deviceContext.CreateGradientStopCollection(
                stops,
                (GradientStopGamma)convertedColorInterpolationGamma,
                convertedExtendMode);

            // The collection reaches the caller only through this write; its local reference is
            // disposed at method exit.
            outGradientStopCollection.GetIUnknown(gradientStopCollection).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Extra slot for CreateGradientStopCollection, routed through the public method.
    /// </summary>
    private unsafe HRESULT CreateGradientStopCollection1(
        D2D1_GRADIENT_STOP* gradientStops,
        uint gradientStopsCount,
        D2D1_GAMMA colorInterpolationGamma,
        D2D1_EXTEND_MODE extendMode,
        ID2D1GradientStopCollection** gradientStopCollection)
    {
        return CreateGradientStopCollection(
            gradientStops,
            gradientStopsCount,
            colorInterpolationGamma,
            extendMode,
            gradientStopCollection);
    }

    /// <summary>
    /// Native entry for CreateLinearGradientBrush; the shared implementation takes the arguments in
    /// the same order.
    /// </summary>
    public unsafe HRESULT CreateLinearGradientBrush(
        D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1LinearGradientBrush** linearGradientBrush)
    {
        return CreateLinearGradientBrushImpl(
            ref this,
            linearGradientBrushProperties,
            brushProperties,
            gradientStopCollection,
            linearGradientBrush);
    }

    /// <summary>
    /// Extra slot for CreateLinearGradientBrush, routed through the public method.
    /// </summary>
    private unsafe HRESULT CreateLinearGradientBrush1(
        D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1LinearGradientBrush** linearGradientBrush)
    {
        return CreateLinearGradientBrush(
            linearGradientBrushProperties,
            brushProperties,
            gradientStopCollection,
            linearGradientBrush);
    }

    /// <summary>
    /// Native entry for CreateRadialGradientBrush, forwarding the arguments in the same order.
    /// </summary>
    public unsafe HRESULT CreateRadialGradientBrush(
        D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1RadialGradientBrush** radialGradientBrush)
    {
        return CreateRadialGradientBrushImpl(
            ref this,
            radialGradientBrushProperties,
            brushProperties,
            gradientStopCollection,
            radialGradientBrush);
    }

    /// <summary>
    /// Extra slot for CreateRadialGradientBrush, routed through the public method.
    /// </summary>
    private unsafe HRESULT CreateRadialGradientBrush1(
        D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1RadialGradientBrush** radialGradientBrush)
    {
        return CreateRadialGradientBrush(
            radialGradientBrushProperties,
            brushProperties,
            gradientStopCollection,
            radialGradientBrush);
    }

    /// <summary>
    /// Native entry for CreateCompatibleRenderTarget.
    /// </summary>
    public unsafe HRESULT CreateCompatibleRenderTarget(
        D2D_SIZE_F* desiredSize,
        D2D_SIZE_U* desiredPixelSize,
        D2D1_PIXEL_FORMAT* desiredFormat,
        D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options,
        ID2D1BitmapRenderTarget** bitmapRenderTarget)
    {
        return CreateCompatibleRenderTargetImpl(
            ref this,
            desiredSize,
            desiredPixelSize,
            desiredFormat,
            options,
            bitmapRenderTarget);
    }

    /// <summary>
    /// Creates an offscreen target compatible with this device context and returns it in the
    /// ID2D1BitmapRenderTarget slot.
    /// </summary>
    internal static unsafe HRESULT CreateCompatibleRenderTargetImpl<TSelf>(
        ref TSelf self,
        D2D_SIZE_F* desiredSize,
        D2D_SIZE_U* desiredPixelSize,
        D2D1_PIXEL_FORMAT* desiredFormat,
        D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options,
        ID2D1BitmapRenderTarget** bitmapRenderTarget)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // Only the output slot is checked; desired size, pixel size and format are all
            // optional.
            Validate.IsNotNull(bitmapRenderTarget);

            *bitmapRenderTarget = null;

#pragma warning disable IDE0008 // The proper type is used
            // Each optional input is null when its pointer is null, so the device context picks
            // its own defaults for the omitted values.
            SizeFloat? desiredSize1 = desiredSize is null ? null : *(SizeFloat*)desiredSize;
            // Each present struct is copied bitwise into its managed counterpart: D2D_SIZE_F into
            // SizeFloat, D2D_SIZE_U into SizeInt32 and D2D1_PIXEL_FORMAT into DevicePixelFormat.
            SizeInt32? srcDesiredPixelSize = desiredPixelSize is null ? null : *(SizeInt32*)desiredPixelSize;
            DevicePixelFormat? desiredFormat1 = desiredFormat is null ? null : *(DevicePixelFormat*)desiredFormat;
#pragma warning restore IDE0008

            // The render target handed back is a compatible device context, exposed through its
            // IUnknown.
            using var outBitmapRenderTarget = self.GetObject().CreateCompatibleDeviceContext(
                desiredSize1,
                srcDesiredPixelSize,
                desiredFormat1,
                (CompatibleDeviceContextOptions)options);

            // The options value was cast straight to CompatibleDeviceContextOptions, so both enums
            // must share their flag values; the result reaches the caller only through this write.
            outBitmapRenderTarget.GetIUnknown(bitmapRenderTarget).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Extra slot for CreateCompatibleRenderTarget, routed through the public method.
    /// </summary>
    private unsafe HRESULT CreateCompatibleRenderTarget5(
        D2D_SIZE_F* desiredSize,
        D2D_SIZE_U* desiredPixelSize,
        D2D1_PIXEL_FORMAT* desiredFormat,
        D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options,
        ID2D1BitmapRenderTarget** bitmapRenderTarget)
    {
        return CreateCompatibleRenderTarget(
            desiredSize,
            desiredPixelSize,
            desiredFormat,
            options,
            bitmapRenderTarget);
    }

    /// <summary>
    /// Native entry for CreateLayer.
    /// </summary>
    public unsafe HRESULT CreateLayer(
        D2D_SIZE_F* size,
        ID2D1Layer** layer)
    {
        return CreateLayerImpl(ref this, size, layer);
    }

    /// <summary>
    /// Creates a layer object for later use with PushLayer; size is optional.
    /// </summary>
    internal static unsafe HRESULT CreateLayerImpl<TSelf>(
        ref TSelf self,
        D2D_SIZE_F* size,
        ID2D1Layer** layer)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(layer);

            *layer = null;

#pragma warning disable IDE0008 // The proper type is used
            // A null size becomes null and is passed on, not treated as a zero size.
            SizeFloat? size1 = size is null ? null : *(SizeFloat*)size;
#pragma warning restore IDE0008

            using var outLayer = self.GetObject().CreateLayer(size1);
            // The layer interface is written out before outLayer's local reference is disposed at
            // method exit.
            outLayer.GetIUnknown(layer).ThrowOnError();

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Extra slot for CreateLayer, routed through the public method.
    /// </summary>
    private unsafe HRESULT CreateLayer2(D2D_SIZE_F* size, ID2D1Layer** layer)
    {
        return CreateLayer(size, layer);
    }

    /// <summary>
    /// Native entry for CreateMesh.
    /// </summary>
    public unsafe HRESULT CreateMesh(ID2D1Mesh** mesh)
    {
        return CreateMeshImpl(ref this, mesh);
    }

    /// <summary>
    /// Creates a mesh through the device context; the only input is the output slot, which is
    /// validated and cleared first.
    /// </summary>
    internal static unsafe HRESULT CreateMeshImpl<TSelf>(
        ref TSelf self,
        ID2D1Mesh** mesh)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(mesh);

            *mesh = null;

            using var outMesh = self.GetObject().CreateMesh();

            outMesh.GetIUnknown(mesh).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Native entry for DrawLine, which like the other drawing calls returns void.
    /// </summary>
    public unsafe void DrawLine(
        D2D_POINT_2F point0,
        D2D_POINT_2F point1,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
    {
        DrawLineImpl(ref this, point0, point1, brush, strokeWidth, strokeStyle);
    }

    /// <summary>
    /// With no HRESULT to return, a failure here shows up only through SetException, and the line
    /// is not drawn.
    /// </summary>
    internal static unsafe void DrawLineImpl<TSelf>(
        ref TSelf self,
        D2D_POINT_2F point0,
        D2D_POINT_2F point1,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // brush goes through NotNull, while strokeStyle is wrapped without it, so a null
            // stroke style reaches DrawLine as a null reference.
            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using var strokeStyle1 = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);
            var deviceContext = self.GetObject();
#pragma warning disable IDE0008 // The correct types are used
            // Each D2D point is read as Point2Float, which needs the same two-float layout.
            deviceContext.DrawLine(
                *(Point2Float*)&point0,
                *(Point2Float*)&point1,
                deviceBrush,
                strokeWidth,
                strokeStyle1);
#pragma warning restore IDE0008
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for DrawRectangle, forwarding with this wrapper as self.
    /// </summary>
    public unsafe void DrawRectangle(
        D2D_RECT_F* rect,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
    {
        DrawRectangleImpl(ref this, rect, brush, strokeWidth, strokeStyle);
    }

    /// <summary>
    /// Native entry for FillRectangle, forwarding with this wrapper as self.
    /// </summary>
    public unsafe void FillRectangle(D2D_RECT_F* rect, ID2D1Brush* brush)
    {
        FillRectangleImpl(ref this, rect, brush);
    }

    /// <summary>
    /// Native entry for DrawRoundedRectangle, forwarding with this wrapper as self.
    /// </summary>
    public unsafe void DrawRoundedRectangle(
        D2D1_ROUNDED_RECT* roundedRect,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
    {
        DrawRoundedRectangleImpl(ref this, roundedRect, brush, strokeWidth, strokeStyle);
    }

    /// <summary>
    /// Native entry for FillRoundedRectangle, forwarding with this wrapper as self.
    /// </summary>
    public unsafe void FillRoundedRectangle(
        D2D1_ROUNDED_RECT* roundedRect,
        ID2D1Brush* brush)
    {
        FillRoundedRectangleImpl(ref this, roundedRect, brush);
    }

    /// <summary>
    /// Native entry for DrawEllipse.
    /// </summary>
    public unsafe void DrawEllipse(
        D2D1_ELLIPSE* ellipse,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
    {
        DrawEllipseImpl(ref this, ellipse, brush, strokeWidth, strokeStyle);
    }

    /// <summary>
    /// Outlines an ellipse with a brush and an optional stroke style.
    /// </summary>
    internal static unsafe void DrawEllipseImpl<TSelf>(
        ref TSelf self,
        D2D1_ELLIPSE* ellipse,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // ellipse is dereferenced below, so it is checked before any reference is taken or any
            // drawing starts.
            Validate.IsNotNull(ellipse);

            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using var strokeStyle1 = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);
            var deviceContext = self.GetObject();
            // The copy reads D2D1_ELLIPSE as Ellipse, so both need the same layout of center point
            // followed by two radii.
            var ellipse1 = *(Ellipse*)ellipse;
            deviceContext.DrawEllipse(ellipse1, deviceBrush, strokeWidth, strokeStyle1);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for FillEllipse.
    /// </summary>
    public unsafe void FillEllipse(D2D1_ELLIPSE* ellipse, ID2D1Brush* brush)
    {
        FillEllipseImpl(ref this, ellipse, brush);
    }

    /// <summary>
    /// Fills an ellipse; unlike DrawEllipseImpl, it takes no stroke width or stroke style.
    /// </summary>
    internal static unsafe void FillEllipseImpl<TSelf>(
        ref TSelf self,
        D2D1_ELLIPSE* ellipse,
        ID2D1Brush* brush)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(ellipse);

            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            var deviceContext = self.GetObject();
            // The same bitwise copy as in DrawEllipseImpl, made after the null check.
            var ellipse1 = *(Ellipse*)ellipse;
            deviceContext.FillEllipse(ellipse1, deviceBrush);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for DrawGeometry.
    /// </summary>
    public unsafe void DrawGeometry(
        ID2D1Geometry* geometry,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
    {
        DrawGeometryImpl(ref this, geometry, brush, strokeWidth, strokeStyle);
    }

    /// <summary>
    /// Strokes the outline of a geometry with a brush.
    /// </summary>
    internal static unsafe void DrawGeometryImpl<TSelf>(
        ref TSelf self,
        ID2D1Geometry* geometry,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // geometry and brush both go through NotNull; only the stroke style may be null.
            using var deviceGeometry = ComObjectRef.CreateRef<IGeometry>(geometry).NotNull();
            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            using var strokeStyle1 = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);
            var deviceContext = self.GetObject();
            deviceContext.DrawGeometry(deviceGeometry, deviceBrush, strokeWidth, strokeStyle1);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for FillGeometry.
    /// </summary>
    public unsafe void FillGeometry(
        ID2D1Geometry* geometry,
        ID2D1Brush* brush,
        ID2D1Brush* opacityBrush)
    {
        FillGeometryImpl(ref this, geometry, brush, opacityBrush);
    }

    /// <summary>
    /// Fills a geometry with a brush, optionally modulated by an opacity brush.
    /// </summary>
    internal static unsafe void FillGeometryImpl<TSelf>(
        ref TSelf self,
        ID2D1Geometry* geometry,
        ID2D1Brush* brush,
        ID2D1Brush* opacityBrush)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            using var deviceGeometry = ComObjectRef.CreateRef<IGeometry>(geometry).NotNull();
            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            // The opacity brush is wrapped without NotNull, so a null pointer means no opacity
            // brush.
            using var deviceOpacityBrush = ComObjectRef.CreateRef<IDeviceBrush>(opacityBrush);
            var deviceContext = self.GetObject();
            deviceContext.FillGeometry(deviceGeometry, deviceBrush, deviceOpacityBrush);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for FillMesh.
    /// </summary>
    public unsafe void FillMesh(ID2D1Mesh* mesh, ID2D1Brush* brush)
    {
        FillMeshImpl(ref this, mesh, brush);
    }

    /// <summary>
    /// Fills a mesh with a brush; both the mesh and the brush go through NotNull.
    /// </summary>
    internal static unsafe void FillMeshImpl<TSelf>(
        ref TSelf self,
        ID2D1Mesh* mesh,
        ID2D1Brush* brush)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            using var deviceMesh = ComObjectRef.CreateRef<IDeviceMesh>(mesh).NotNull();
            using var deviceBrush = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            var deviceContext = self.GetObject();
            deviceContext.FillMesh(deviceMesh, deviceBrush);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    public unsafe void FillOpacityMask(
        ID2D1Bitmap* opacityMask,
        ID2D1Brush* brush,
        D2D1_OPACITY_MASK_CONTENT content,
        D2D_RECT_F* destinationRectangle,
        D2D_RECT_F* sourceRectangle)
    {
        // The content argument is not forwarded.
        FillOpacityMaskImpl(ref this, opacityMask, brush, destinationRectangle, sourceRectangle);
    }

    /// <summary>
    /// Paints the brush through the mask bitmap; the mask and the brush both go through NotNull.
    /// </summary>
    internal static unsafe void FillOpacityMaskImpl<TSelf>(
        ref TSelf self,
        ID2D1Bitmap* opacityMask,
        ID2D1Brush* brush,
        D2D_RECT_F* destinationRectangle,
        D2D_RECT_F* sourceRectangle)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            using var sourceOpacityMask = ComObjectRef.CreateRef<IDeviceBitmap>(opacityMask).NotNull();
            using var brush1 = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
            var deviceContext = self.GetObject();
            // deviceOpacityMask and deviceBrush are second names for the wrapped references, so
            // disposal stays with the using declarations above.
            var deviceOpacityMask = sourceOpacityMask;
            var deviceBrush = brush1;
            // Both rectangles go through ConvertRect and then travel by in reference to
            // FillOpacityMask.
            var outDestinationRectangle = ConvertRect(destinationRectangle);
            var outSourceRectangle = ConvertRect(sourceRectangle);
            deviceContext.FillOpacityMask(deviceOpacityMask, deviceBrush, in outDestinationRectangle, in outSourceRectangle);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    public unsafe void DrawBitmap(
        ID2D1Bitmap* bitmap,
        D2D_RECT_F* destinationRectangle,
        float opacity,
        D2D1_BITMAP_INTERPOLATION_MODE interpolationMode,
        D2D_RECT_F* sourceRectangle)
    {
        // The D2D1_BITMAP_INTERPOLATION_MODE value is cast to D2D1_INTERPOLATION_MODE. This relies
        // on the two enums sharing the values they have in common. A null perspective transform
        // means none.
        DrawBitmapImpl(ref this, bitmap, destinationRectangle, opacity, (D2D1_INTERPOLATION_MODE)interpolationMode, sourceRectangle, null);
    }

    /// <summary>
    /// Shared drawing path for bitmaps. It takes an interpolation mode already in
    /// D2D1_INTERPOLATION_MODE terms and an optional perspective transform.
    /// </summary>
    internal static unsafe void DrawBitmapImpl<TSelf>(
        ref TSelf self,
        ID2D1Bitmap* bitmap,
        D2D_RECT_F* destinationRectangle,
        float opacity,
        D2D1_INTERPOLATION_MODE interpolationMode,
        D2D_RECT_F* sourceRectangle,
        D2D_MATRIX_4X4_F* perspectiveTransform)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // bitmap goes through NotNull; the rectangles and the transform are optional.
            using var deviceBitmap = ComObjectRef.CreateRef<IDeviceBitmap>(bitmap).NotNull();
            // A null perspectiveTransform becomes null, which the ID2D1RenderTarget entry point
            // always passes.
            Matrix4x4Float? outPerspectiveTransform = perspectiveTransform is null ? null : *(Matrix4x4Float*)perspectiveTransform;
            var deviceContext = self.GetObject();
            // These locals only rename the inputs. outInterpolationMode is cast to
            // InterpolationMode at the call, so that enum must match the D2D1_INTERPOLATION_MODE
            // values.
            var deviceBitmap1 = deviceBitmap;
            var outDestinationRectangle = ConvertRect(destinationRectangle);
            var outOpacity = opacity;
            var outInterpolationMode = interpolationMode;
            var outSourceRectangle = ConvertRect(sourceRectangle);
            deviceContext.DrawBitmap(
                deviceBitmap1,
                in outDestinationRectangle,
                outOpacity,
                (InterpolationMode)outInterpolationMode,
                in outSourceRectangle,
                in outPerspectiveTransform);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for DrawText, forwarding every argument with this wrapper as self.
    /// </summary>
    public unsafe void DrawText(
        char* @string,
        uint stringLength,
        IDWriteTextFormat* textFormat,
        D2D_RECT_F* layoutRect,
        ID2D1Brush* defaultFillBrush,
        D2D1_DRAW_TEXT_OPTIONS options,
        DWRITE_MEASURING_MODE measuringMode)
    {
        DrawTextImpl(ref this, @string, stringLength, textFormat, layoutRect, defaultFillBrush, options, measuringMode);
    }

    /// <summary>
    /// Native entry for DrawTextLayout.
    /// </summary>
    public unsafe void DrawTextLayout(
        D2D_POINT_2F origin,
        IDWriteTextLayout* textLayout,
        ID2D1Brush* defaultFillBrush,
        D2D1_DRAW_TEXT_OPTIONS options)
    {
        DrawTextLayoutImpl(ref this, origin, textLayout, defaultFillBrush, options);
    }

    /// <summary>
    /// Draws a prepared text layout at the given origin.
    /// </summary>
    internal static unsafe void DrawTextLayoutImpl<TSelf>(
        ref TSelf self,
        D2D_POINT_2F origin,
        IDWriteTextLayout* textLayout,
        ID2D1Brush* defaultFillBrush,
        D2D1_DRAW_TEXT_OPTIONS options)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The text layout and the default fill brush both go through NotNull.
            using var comTextLayout = ComObjectRef.CreateRef<ITextLayout>(textLayout).NotNull();
            using var deviceDefaultFillBrush = ComObjectRef.CreateRef<IDeviceBrush>(defaultFillBrush).NotNull();
            var deviceContext = self.GetObject();
#pragma warning disable IDE0008 // The correct type is used
            // options is cast to Direct2D.DrawTextOptions, so that enum must share the
            // D2D1_DRAW_TEXT_OPTIONS flag values; origin is read as Point2Float.
            deviceContext.DrawTextLayout(*(Point2Float*)&origin, comTextLayout, deviceDefaultFillBrush, (Direct2D.DrawTextOptions)options);
#pragma warning restore IDE0008
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    public unsafe void DrawGlyphRun(
        D2D_POINT_2F baselineOrigin,
        DWRITE_GLYPH_RUN* glyphRun,
        ID2D1Brush* foregroundBrush,
        DWRITE_MEASURING_MODE measuringMode)
    {
        // ID2D1RenderTarget has no glyph run description, so null is passed and converts to a
        // default description.
        DrawGlyphRunImpl(ref this, baselineOrigin, glyphRun, null, foregroundBrush, measuringMode);
    }

    /// <summary>
    /// Draws a run of glyphs at a baseline origin with an optional run description.
    /// </summary>
    internal static unsafe void DrawGlyphRunImpl<TSelf>(
        ref TSelf self,
        D2D_POINT_2F baselineOrigin,
        DWRITE_GLYPH_RUN* glyphRun,
        DWRITE_GLYPH_RUN_DESCRIPTION* glyphRunDescription,
        ID2D1Brush* foregroundBrush,
        DWRITE_MEASURING_MODE measuringMode)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(glyphRun);
            // The font face comes from inside the glyph run, so glyphRun must be checked for null
            // before it is dereferenced.
            using var glyphRunFontFace = ComObjectRef.CreateRef<IFontFace>(glyphRun->fontFace).NotNull();
            // foregroundBrush goes through NotNull as well.
            using var deviceForegroundBrush  = ComObjectRef.CreateRef<IDeviceBrush>(foregroundBrush).NotNull();
            var deviceContext = self.GetObject();
#pragma warning disable IDE0008 // The correct types are used
            var outBaselineOrigin = *(Point2Float*)&baselineOrigin;
#pragma warning restore IDE0008
            // ConvertGlyphRun builds spans over the caller's memory, so the arrays must stay alive
            // until DrawGlyphRun returns.
            var outGlyphRun = ConvertGlyphRun(glyphRun, glyphRunFontFace);
            var outGlyphRunDescription = ConvertGlyphRunDescription(glyphRunDescription);
            // measuringMode is cast to TextMeasuringMode, which must match the
            // DWRITE_MEASURING_MODE values.
            deviceContext.DrawGlyphRun(outBaselineOrigin, in outGlyphRun, in outGlyphRunDescription, deviceForegroundBrush, (TextMeasuringMode)measuringMode);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for SetTransform.
    /// </summary>
    public unsafe void SetTransform(D2D_MATRIX_3X2_F* transform)
    {
        SetTransformImpl(ref this, transform);
    }

    /// <summary>
    /// Replaces the device context's transform with a copy of the caller's matrix.
    /// </summary>
    internal static unsafe void SetTransformImpl<TSelf>(
        ref TSelf self,
        D2D_MATRIX_3X2_F* transform)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            Validate.IsNotNull(transform);
            // The D2D matrix is read as Matrix3x2Float, so the six-float layouts must agree.
            self.GetObject().Transform = *(Matrix3x2Float*)transform;
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for GetTransform.
    /// </summary>
    public unsafe void GetTransform(D2D_MATRIX_3X2_F* transform)
    {
        GetTransformImpl(ref this, transform);
    }

    /// <summary>
    /// Writes the current transform into the caller's matrix.
    /// </summary>
    internal static unsafe void GetTransformImpl<TSelf>(
        ref TSelf self,
        D2D_MATRIX_3X2_F* transform)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // A null pointer fails validation inside the try, so nothing is written.
            Validate.IsNotNull(transform);
            *(Matrix3x2Float*)transform = self.GetObject().Transform;
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for SetAntialiasMode.
    /// </summary>
    public void SetAntialiasMode(D2D1_ANTIALIAS_MODE antialiasMode)
    {
        SetAntialiasModeImpl(ref this, antialiasMode);
    }

    internal static void SetAntialiasModeImpl<TSelf>(
        ref TSelf self,
        D2D1_ANTIALIAS_MODE antialiasMode)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The cast to Direct2D.AntialiasMode needs matching numeric values in both enums.
            self.GetObject().AntialiasMode = (Direct2D.AntialiasMode)antialiasMode;
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for GetAntialiasMode.
    /// </summary>
    public D2D1_ANTIALIAS_MODE GetAntialiasMode()
    {
        return GetAntialiasModeImpl(ref this);
    }

    internal static D2D1_ANTIALIAS_MODE GetAntialiasModeImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            return (D2D1_ANTIALIAS_MODE)self.GetObject().AntialiasMode;
        }
        catch (Exception ex)
        {
            ex.SetException();
            // On failure the exception is recorded and the enum's default value is returned, since
            // there is no HRESULT to carry it.
            return default;
        }
    }

    /// <summary>
    /// Native entry for SetTextAntialiasMode.
    /// </summary>
    public void SetTextAntialiasMode(D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode)
    {
        SetTextAntialiasModeImpl(ref this, textAntialiasMode);
    }

    internal static void SetTextAntialiasModeImpl<TSelf>(
        ref TSelf self,
        D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The cast to TextAntialiasMode needs the same values as D2D1_TEXT_ANTIALIAS_MODE.
            self.GetObject().TextAntialiasMode = (TextAntialiasMode)textAntialiasMode;
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for GetTextAntialiasMode.
    /// </summary>
    public D2D1_TEXT_ANTIALIAS_MODE GetTextAntialiasMode()
    {
        return GetTextAntialiasModeImpl(ref this);
    }

    internal static D2D1_TEXT_ANTIALIAS_MODE GetTextAntialiasModeImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            return (D2D1_TEXT_ANTIALIAS_MODE)self.GetObject().TextAntialiasMode;
        }
        catch (Exception ex)
        {
            ex.SetException();
            // As in the antialias-mode getter, a failure gives the zero value of the enum.
            return default;
        }
    }

    /// <summary>
    /// Native entry for SetTextRenderingParams.
    /// </summary>
    public unsafe void SetTextRenderingParams(IDWriteRenderingParams* textRenderingParams)
    {
        SetTextRenderingParamsImpl(ref this, textRenderingParams);
    }

    internal static unsafe void SetTextRenderingParamsImpl<TSelf>(
        ref TSelf self,
        IDWriteRenderingParams* textRenderingParams)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // A null pointer yields a null reference, which is passed on to clear the parameters.
            using var comTextRenderingParams = ComObjectRef.CreateRef<ITextRenderingParameters>(textRenderingParams);
            // The using declaration releases this method's reference after the device context has
            // taken the parameters.
            self.GetObject().SetTextRenderingParameters(comTextRenderingParams);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for GetTextRenderingParams.
    /// </summary>
    public unsafe void GetTextRenderingParams(IDWriteRenderingParams** textRenderingParams)
    {
        GetTextRenderingParamsImpl(ref this, textRenderingParams);
    }

    /// <summary>
    /// Returns the current text rendering parameters, or leaves the slot null when there are none.
    /// </summary>
    internal static unsafe void GetTextRenderingParamsImpl<TSelf>(
        ref TSelf self,
        IDWriteRenderingParams** textRenderingParams)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The slot is cleared right after validation, so on any later failure the caller holds
            // null.
            Validate.IsNotNull(textRenderingParams);
            *textRenderingParams = null;

            // The device context may have no text rendering parameters. The out value then stays
            // null and no error is raised.
            using var outtextRenderingParams = self.GetObject().GetTextRenderingParameters();

            if (outtextRenderingParams is not null)
            {
                // The parameters are written out before the local reference is disposed at method
                // exit.
                outtextRenderingParams.GetIUnknown(textRenderingParams).ThrowOnError();
            }
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for SetTags.
    /// </summary>
    public void SetTags(ulong tag1, ulong tag2)
    {
        SetTagsImpl(ref this, tag1, tag2);
    }

    /// <summary>
    /// Tags are accepted and dropped; GetTags, Flush and EndDraw always report zero.
    /// </summary>
    internal static void SetTagsImpl<TSelf>(
        ref TSelf self,
        ulong tag1,
        ulong tag2)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
    }

    /// <summary>
    /// Native entry for GetTags.
    /// </summary>
    public unsafe void GetTags(ulong* tag1, ulong* tag2)
    {
        GetTagsImpl(ref this, tag1, tag2);
    }

    internal static unsafe void GetTagsImpl<TSelf>(
        ref TSelf self,
        ulong* tag1,
        ulong* tag2)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        // SetTagsImpl stores nothing, so GetTags always reports zero for both tags.
        WriteZeroTags(tag1, tag2);
    }

    /// <summary>
    /// Native entry for PushLayer.
    /// </summary>
    public unsafe void PushLayer(D2D1_LAYER_PARAMETERS* layerParameters, ID2D1Layer* layer)
    {
        PushLayerImpl(ref this, layerParameters, layer);
    }

    /// <summary>
    /// Unpacks D2D1_LAYER_PARAMETERS and hands its fields to PushLayerCore, whose exceptions land
    /// in this method's catch.
    /// </summary>
    internal static unsafe void PushLayerImpl<TSelf>(
        ref TSelf self,
        D2D1_LAYER_PARAMETERS* layerParameters,
        ID2D1Layer* layer)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The parameters struct is copied field by field into PushLayerCore. The options value
            // is cast, so LayerOptions must match the D2D1 option values.
            Validate.IsNotNull(layerParameters);
            PushLayerCore(
                ref self,
                layerParameters->contentBounds,
                layerParameters->geometricMask,
                layerParameters->maskAntialiasMode,
                layerParameters->maskTransform,
                layerParameters->opacity,
                layerParameters->opacityBrush,
                (LayerOptions)layerParameters->layerOptions,
                layer);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// This method has no try/catch of its own, so exceptions reach the caller's handler. A null
    /// mask, opacity brush or layer becomes a null reference, not an error.
    /// </summary>
    internal static unsafe void PushLayerCore<TSelf>(
        ref TSelf self,
        D2D_RECT_F contentBounds,
        ID2D1Geometry* geometricMask,
        D2D1_ANTIALIAS_MODE maskAntialiasMode,
        D2D_MATRIX_3X2_F maskTransform,
        float opacity,
        ID2D1Brush* opacityBrush,
        LayerOptions layerOptions,
        ID2D1Layer* layer)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        // Each optional object is wrapped here and disposed when PushLayerCore returns, which is
        // after PushLayer has received it.
        using var srcGeometricMask = ComObjectRef.CreateRef<IGeometry>(geometricMask);
        using var deviceOpacityBrush = ComObjectRef.CreateRef<IDeviceBrush>(opacityBrush);
        using var deviceLayer = ComObjectRef.CreateRef<IDeviceLayer>(layer);

        // Rect and matrix are reinterpreted bitwise. RectFloat and Matrix3x2Float must keep the
        // D2D layouts.
        var layerParameters = new LayerParameters(
            (RectFloat)CastOperators.__cast(in contentBounds),
            srcGeometricMask,
            (Direct2D.AntialiasMode)maskAntialiasMode,
            Unsafe.BitCast<D2D_MATRIX_3X2_F, Matrix3x2Float>(maskTransform),
            opacity,
            deviceOpacityBrush,
            layerOptions);

        // The parameters travel by in reference together with the layer, which may be null.
        self.GetObject().PushLayer(in layerParameters, deviceLayer);
    }

    /// <summary>
    /// Native entry for PopLayer.
    /// </summary>
    public void PopLayer()
    {
        PopLayerImpl(ref this);
    }

    internal static void PopLayerImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // Pops the layer most recently pushed on the device context.
            self.GetObject().PopLayer();
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for Flush.
    /// </summary>
    public unsafe HRESULT Flush(ulong* tag1, ulong* tag2)
    {
        return FlushImpl(ref this, tag1, tag2);
    }

    internal static unsafe HRESULT FlushImpl<TSelf>(
        ref TSelf self,
        ulong* tag1,
        ulong* tag2)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        // Tags are zeroed before the try, so callers get 0 even when Flush throws. SetTags ignores
        // its values, so there is never a stored tag to report.
        WriteZeroTags(tag1, tag2);

        try
        {
            // A failure here returns its HResult, while the tag outputs keep the zeros written
            // above.
            self.GetObject().Flush();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Native entry for SaveDrawingState.
    /// </summary>
    public unsafe void SaveDrawingState(ID2D1DrawingStateBlock* drawingStateBlock)
    {
        SaveDrawingStateImpl(ref this, drawingStateBlock);
    }

    internal static unsafe void SaveDrawingStateImpl<TSelf>(
        ref TSelf self,
        ID2D1DrawingStateBlock* drawingStateBlock)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The state block goes through NotNull, and the device context stores its current
            // drawing state into it.
            using var outDrawingStateBlock = ComObjectRef.CreateRef<IDrawingStateBlock>(drawingStateBlock).NotNull();
            self.GetObject().SaveDrawingState(outDrawingStateBlock);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for RestoreDrawingState.
    /// </summary>
    public unsafe void RestoreDrawingState(ID2D1DrawingStateBlock* drawingStateBlock)
    {
        RestoreDrawingStateImpl(ref this, drawingStateBlock);
    }

    internal static unsafe void RestoreDrawingStateImpl<TSelf>(
        ref TSelf self,
        ID2D1DrawingStateBlock* drawingStateBlock)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // Uses the same wrapping as SaveDrawingStateImpl; the device context reads its drawing
            // state back from the block.
            using var outDrawingStateBlock = ComObjectRef.CreateRef<IDrawingStateBlock>(drawingStateBlock).NotNull();
            self.GetObject().RestoreDrawingState(outDrawingStateBlock);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for PushAxisAlignedClip.
    /// </summary>
    public unsafe void PushAxisAlignedClip(D2D_RECT_F* clipRect, D2D1_ANTIALIAS_MODE antialiasMode)
    {
        PushAxisAlignedClipImpl(ref this, clipRect, antialiasMode);
    }

    /// <summary>
    /// Native entry for PopAxisAlignedClip.
    /// </summary>
    public void PopAxisAlignedClip()
    {
        PopAxisAlignedClipImpl(ref this);
    }

    internal static void PopAxisAlignedClipImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // Pops the axis-aligned clip most recently pushed.
            self.GetObject().PopAxisAlignedClip();
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for Clear.
    /// </summary>
    public unsafe void Clear(DXGI_RGBA* clearColor)
    {
        ClearImpl(ref this, clearColor);
    }

    internal static unsafe void ClearImpl<TSelf>(ref TSelf self, DXGI_RGBA* clearColor)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
#pragma warning disable IDE0008 // The correct types are used
            // A null color pointer is passed on as null rather than dereferenced.
            ColorRgba128Float? clearColor1 = clearColor is null ? null : *(ColorRgba128Float*)clearColor;
#pragma warning restore IDE0008
            // The nullable color travels by in reference, so a null color reaches Clear as null.
            self.GetObject().Clear(in clearColor1);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for BeginDraw; it returns void, so a failure is only passed to SetException.
    /// </summary>
    public void BeginDraw()
    {
        BeginDrawImpl(ref this);
    }

    internal static void BeginDrawImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            self.GetObject().BeginDraw();
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for EndDraw.
    /// </summary>
    public unsafe HRESULT EndDraw(ulong* tag1, ulong* tag2)
    {
        return EndDrawImpl(ref this, tag1, tag2);
    }

    internal static unsafe HRESULT EndDrawImpl<TSelf>(ref TSelf self, ulong* tag1, ulong* tag2)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        // Tags are zeroed before the try, so they are set on both the success and the failure
        // path.
        WriteZeroTags(tag1, tag2);

        try
        {
            // A failure from EndDraw on the device context returns its HResult, and the tags stay
            // zero either way.
            self.GetObject().EndDraw();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Native entry for GetPixelFormat.
    /// </summary>
    public D2D1_PIXEL_FORMAT GetPixelFormat()
    {
        return GetPixelFormatImpl(ref this);
    }

    internal static D2D1_PIXEL_FORMAT GetPixelFormatImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The pixel format is copied bitwise. DevicePixelFormat must have the same size and
            // layout as D2D1_PIXEL_FORMAT.
            return Unsafe.BitCast<DevicePixelFormat, D2D1_PIXEL_FORMAT>(self.GetObject().PixelFormat);
        }
        catch (Exception ex)
        {
            ex.SetException();
            // On failure a zeroed D2D1_PIXEL_FORMAT is returned.
            return default;
        }
    }

    /// <summary>
    /// Native entry for SetDpi.
    /// </summary>
    public void SetDpi(float dpiX, float dpiY)
    {
        SetDpiImpl(ref this, dpiX, dpiY);
    }

    internal static void SetDpiImpl<TSelf>(ref TSelf self, float dpiX, float dpiY)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // Both values are stored as one pair in the Dpi property.
            self.GetObject().Dpi = new(dpiX, dpiY);
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for GetDpi.
    /// </summary>
    public unsafe void GetDpi(float* dpiX, float* dpiY)
    {
        GetDpiImpl(ref this, dpiX, dpiY);
    }

    internal static unsafe void GetDpiImpl<TSelf>(
        ref TSelf self,
        float* dpiX,
        float* dpiY)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // Both pointers are checked together, so if either one is null, neither is written.
            Validate.Begin()
                .IsNotNull(dpiX)
                .IsNotNull(dpiY)
                .Check();

            // Dpi is read once, so both outputs come from the same value.
            var dpi = self.GetObject().Dpi;
            *dpiX = dpi.X;
            *dpiY = dpi.Y;
        }
        catch (Exception ex)
        {
            ex.SetException();
        }
    }

    /// <summary>
    /// Native entry for GetSize.
    /// </summary>
    public D2D_SIZE_F GetSize()
    {
        return GetSizeImpl(ref this);
    }

    internal static D2D_SIZE_F GetSizeImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // The size is copied bitwise, so SizeFloat must match D2D_SIZE_F; on failure a zero
            // size is returned.
            return Unsafe.BitCast<SizeFloat, D2D_SIZE_F>(self.GetObject().Size);
        }
        catch (Exception ex)
        {
            ex.SetException();
            return default;
        }
    }

    /// <summary>
    /// Native entry for GetPixelSize.
    /// </summary>
    public D2D_SIZE_U GetPixelSize()
    {
        return GetPixelSizeImpl(ref this);
    }

    internal static D2D_SIZE_U GetPixelSizeImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        try
        {
            // SizeInt32 is copied bitwise into D2D_SIZE_U; for example, a width of 800 reads back
            // as 800u. On failure a zero size is returned.
            return Unsafe.BitCast<SizeInt32, D2D_SIZE_U>(self.GetObject().PixelSize);
        }
        catch (Exception ex)
        {
            ex.SetException();
            return default;
        }
    }

    /// <summary>
    /// Native entry for GetMaximumBitmapSize.
    /// </summary>
    public unsafe uint GetMaximumBitmapSize()
    {
        return GetMaximumBitmapSizeImpl(ref this);
    }

    internal static uint GetMaximumBitmapSizeImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceContext>
    {
        // For a positive maximum the checked cast keeps the value, so 16384 comes back as 16384u.
        try
        {
            // A negative maximum throws OverflowException, which is recorded and turned into a
            // return of 0.
            return checked((uint)self.GetObject().MaximumBitmapSize);
        }
        catch (Exception ex)
        {
            ex.SetException();
            return 0;
        }
    }

    /// <summary>
    /// Native entry for IsSupported, forwarding the properties pointer as given.
    /// </summary>
    public unsafe BOOL IsSupported(D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties)
    {
        return IsSupportedImpl(ref this, renderTargetProperties);
    }

    /// <summary>
    /// Bitmap options are always None and the color context always null, because
    /// D2D1_BITMAP_PROPERTIES has neither field.
    /// </summary>
    private static unsafe BitmapProperties ConvertBitmapProperties(D2D1_BITMAP_PROPERTIES* bitmapProperties)
    {
        // The pixel format is read in place as DevicePixelFormat, which must match
        // D2D1_PIXEL_FORMAT. The pointer is dereferenced with no null check of its own.
        return new BitmapProperties(*(DevicePixelFormat*)&bitmapProperties->pixelFormat, bitmapProperties->dpiX, bitmapProperties->dpiY, BitmapOptions.None, null);
    }

    /// <summary>
    /// Overload for the extended properties struct, which carries bitmap options; they are cast to
    /// BitmapOptions, and the color context comes from the caller. The pointer is dereferenced
    /// without a null check.
    /// </summary>
    internal static unsafe BitmapProperties ConvertBitmapProperties(D2D1_BITMAP_PROPERTIES1* bitmapProperties, IDeviceColorContext? colorContext)
    {
        return new BitmapProperties(*(DevicePixelFormat*)&bitmapProperties->pixelFormat, bitmapProperties->dpiX, bitmapProperties->dpiY, (BitmapOptions)bitmapProperties->bitmapOptions, colorContext);
    }

    /// <summary>
    /// Returns null for a missing struct, otherwise a copy read through the managed layout.
    /// </summary>
    private static unsafe BitmapBrushProperties? ConvertBitmapBrushProperties(D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties)
    {
        if (bitmapBrushProperties is null)
        {
            return null;
        }
        else
        {
            // Reinterprets the D2D1 struct in place; BitmapBrushProperties must match its layout.
            return *(BitmapBrushProperties*)bitmapBrushProperties;
        }
    }

    internal static unsafe BitmapBrushProperties? ConvertBitmapBrushProperties(D2D1_BITMAP_BRUSH_PROPERTIES1* bitmapBrushProperties)
    {
        if (bitmapBrushProperties is null)
        {
            return null;
        }
        else
        {
            // The same reinterpretation is applied to the extended struct, so
            // BitmapBrushProperties must also match the layout of D2D1_BITMAP_BRUSH_PROPERTIES1.
            return *(BitmapBrushProperties*)bitmapBrushProperties;
        }
    }

    /// <summary>
    /// A null pointer gives null; otherwise the struct is copied as BrushProperties, which must
    /// match its layout.
    /// </summary>
    internal static unsafe BrushProperties? ConvertBrushProperties(D2D1_BRUSH_PROPERTIES* brushProperties)
    {
        return brushProperties is null ? null : *(BrushProperties*)brushProperties;
    }

    /// <summary>
    /// Follows the same pattern for a point: null stays null, and a present point is copied as
    /// Point2Float.
    /// </summary>
    internal static unsafe Point2Float? ConvertPoint(D2D_POINT_2F* point)
    {
#pragma warning disable IDE0008 // This is the proper type
        return point is null ? null : *(Point2Float*)point;
#pragma warning restore IDE0008
    }

    /// <summary>
    /// Builds a GlyphRun whose spans point into the caller's arrays, using a font face the caller
    /// has already wrapped.
    /// </summary>
    internal static unsafe GlyphRun ConvertGlyphRun(DWRITE_GLYPH_RUN* glyphRun, IFontFace fontFace)
    {
        // With zero glyphs the index and advance pointers may be null and give empty spans. A
        // count above int.MaxValue throws OverflowException.
        var count = checked((int)glyphRun->glyphCount);
        // For example, a glyphCount of 3 requires non-null index and advance arrays and gives
        // three-element spans over them.
        if (count != 0)
        {
            Validate.Begin()
                .IsNotNull(glyphRun->glyphIndices)
                .IsNotNull(glyphRun->glyphAdvances)
                .Check();
        }

        // Offsets are optional; null gives a default (empty) span rather than an error.
        var glyphOffsets = glyphRun->glyphOffsets != null
            ? new ReadOnlySpan<GlyphOffset>(glyphRun->glyphOffsets, count)
            : default;

        // bidiLevel goes through a checked int cast, so a value above int.MaxValue throws
        // OverflowException.
        return new GlyphRun(
            fontFace,
            glyphRun->fontEmSize,
            new ReadOnlySpan<ushort>(glyphRun->glyphIndices, count),
            new ReadOnlySpan<float>(glyphRun->glyphAdvances, count),
            glyphOffsets,
            glyphRun->isSideways,
            checked((int)glyphRun->bidiLevel));
    }

    /// <summary>
    /// Builds a GlyphRunDescription whose spans point into the caller's memory.
    /// </summary>
    private static unsafe GlyphRunDescription ConvertGlyphRunDescription(DWRITE_GLYPH_RUN_DESCRIPTION* glyphRunDescription)
    {
        // With no description, default is returned, which is the case for every
        // ID2D1RenderTarget.DrawGlyphRun call.
        if (glyphRunDescription is null)
        {
            return default;
        }

        // stringLength sizes both the string span and the cluster map span, so both arrays must
        // hold at least that many elements.
        var stringLength = checked((int)glyphRunDescription->stringLength);
        // The locale name is read up to its terminating null through WindowsUtil.GetStringLength;
        // a null pointer gives an empty span.
        var localeNameSpan = glyphRunDescription->localeName is not null
            ? new ReadOnlySpan<char>(glyphRunDescription->localeName, WindowsUtil.GetStringLength(glyphRunDescription->localeName))
            : [];

        // For example, a stringLength of 5 gives a five-char string span and a five-entry cluster
        // map, each empty when its pointer is null.
        var stringSpan = glyphRunDescription->@string is not null
            ? new ReadOnlySpan<char>(glyphRunDescription->@string, stringLength)
            : [];

        var clusterMapSpan = glyphRunDescription->clusterMap is not null
            ? new ReadOnlySpan<ushort>(glyphRunDescription->clusterMap, stringLength)
            : [];

        // textPosition goes through a checked int cast, like stringLength.
        return new GlyphRunDescription(
            localeNameSpan,
            stringSpan,
            clusterMapSpan,
            checked((int)glyphRunDescription->textPosition));
    }

    /// <summary>
    /// Either pointer may be null; a null pointer is skipped rather than treated as an error.
    /// </summary>
    private static unsafe void WriteZeroTags(ulong* tag1, ulong* tag2)
    {
        // Each pointer is handled separately, so a null tag pointer does not stop the other from
        // being zeroed.
        if (tag1 is not null)
        {
            *tag1 = 0;
        }

        if (tag2 is not null)
        {
            *tag2 = 0;
        }
    }

    /// <summary>
    /// Runs when the module loads, so the factory is registered before any IDeviceContext can be
    /// handed out as an ID2D1RenderTarget.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        // The wrapper answers to ID2D1RenderTarget and to its base interface ID2D1Resource, so
        // QueryInterface for either reaches this factory.
        Guid renderTargetIid = TerraFX.Interop.Windows.Windows.__uuidof<ID2D1RenderTarget>();
        // ID2D1Resource's IID is passed as the only entry in the span of additional interfaces.
        Guid resourceIid = TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Resource>();
        // The span is built over the local resourceIid, which stays alive through the Register
        // call.
        ReadOnlySpan<Guid> guids = new ReadOnlySpan<Guid>(in resourceIid);
        // The generic arguments pair this wrapper struct with IDeviceContext, the type it wraps.
        ComObject.RegisterCcwFactory<CD2D1RenderTargetCcw, IDeviceContext>(renderTargetIid, guids);
    }
}
