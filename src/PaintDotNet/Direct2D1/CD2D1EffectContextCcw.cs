/*
 * Exposes a managed IDeviceEffectContext object to native Direct2D as an ID2D1EffectContext2 COM
 * object, so native code can call into the managed effect context. Most methods follow one
 * pattern: validate the native pointers, clear any out-parameter, turn native structs and enums
 * into managed types by bit casts, enum casts or checked integer casts, call the wrapped object
 * from GetObject(), and hand the result back through ComObject.GetIUnknown. Exceptions never cross
 * the native boundary: they are stored with ExceptionTunnel.SetException and turned into a return
 * value. Register runs when the module loads, which sets up the factory before any wrapper is
 * needed.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct3D;
using PaintDotNet.Runtime;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.Windows.E;
using static TerraFX.Interop.DirectX.D2DERR;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1EffectContext2, IDeviceEffectContext>]
internal partial struct CD2D1EffectContextCcw
{
    /// <summary>
    /// As a module initializer, this runs once when the module loads, with no explicit call needed.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        // Extra interface IDs registered alongside ID2D1EffectContext2. In Direct2D these are the
        // interfaces that ID2D1EffectContext2 derives from, so native callers may ask the wrapper
        // for them as well.
        ReadOnlySpan<Guid> iids =
        [
            __uuidof<ID2D1EffectContext1>(),
            __uuidof<ID2D1EffectContext>()
        ];

        ComObject.RegisterCcwFactory<CD2D1EffectContextCcw, IDeviceEffectContext>(
            __uuidof<ID2D1EffectContext2>(),
            iids);
    }

    /// <summary>
    /// The native signature returns void, so a failure cannot be reported here. The exception is
    /// only tunneled, and the outputs may be left unwritten.
    /// </summary>
    public unsafe void GetDpi(float* dpiX, float* dpiY)
    {
        try
        {
            // Both pointers are checked before either one is written, so a null second argument
            // never leaves a half-written result.
            Validate.Begin()
                .IsNotNull(dpiX, "dpiX")
                .IsNotNull(dpiY, "dpiY")
                .Check();

            Vector2Float dpi = this.GetObject().Dpi;
            *dpiX = dpi.X;
            *dpiY = dpi.Y;
        } 
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public unsafe HRESULT GetMaximumSupportedFeatureLevel(
        D3D_FEATURE_LEVEL* featureLevels,
        uint featureLevelsCount,
        D3D_FEATURE_LEVEL* maximumSupportedFeatureLevel)
    {
        try
        {
            Validate.IsNotNull(maximumSupportedFeatureLevel);

            // A null array is accepted only when the count is zero, because a zero-length span
            // over a null pointer is valid.
            if (featureLevelsCount > 0)
            {
                Validate.IsNotNull(featureLevels);
            }

            // The checked cast turns a count above int.MaxValue into an OverflowException, which
            // the catch reports as that exception's HResult.
            var featureLevelsSpan = new ReadOnlySpan<D3DFeatureLevel>(featureLevels, checked((int)featureLevelsCount));
            D3DFeatureLevel? pFeatureLevel = this.GetObject().GetMaximumSupportedFeatureLevel(featureLevelsSpan);
            // A null result means none of the offered levels is supported. That is reported with a
            // Direct2D error code rather than an exception, and the output is zeroed.
            if (pFeatureLevel is null)
            {
                *maximumSupportedFeatureLevel = default;
                return D2DERR_INSUFFICIENT_DEVICE_CAPABILITIES;
            }
            else
            {
                *maximumSupportedFeatureLevel = (D3D_FEATURE_LEVEL)pFeatureLevel.Value;
                return HRESULT.S_OK;
            }
        } 
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }    

    public unsafe HRESULT CreateTransformNodeFromEffect(
        ID2D1Effect* effect,
        ID2D1TransformNode** transformNode)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(effect, "effect")
                .IsNotNull(transformNode, "transformNode")
                .Check();
            
            *transformNode = null;

            // Wraps the caller's native effect in a managed IDeviceEffect reference. NotNull
            // throws if no reference could be made, and the using block disposes this method's
            // reference once the call ends.
            using (var effect2 = ComObjectRef.CreateRef<IDeviceEffect>(effect).NotNull("ComObjectRef.CreateRef<IDeviceEffect>(effect)"))
            {
                using (var transformNodeT = this.GetObject().CreateTransformNodeFromEffect(effect2))
                {
                    // Writes the node's interface pointer into the caller's out-parameter.
                    // ThrowOnError turns a failing HRESULT into an exception so the catch reports
                    // it.
                    ComObject.GetIUnknown(transformNodeT, transformNode).ThrowOnError();
                }
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateBlendTransform(
        uint numInputs,
        D2D1_BLEND_DESCRIPTION* blendDescription,
        ID2D1BlendTransform** transform)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(blendDescription, "blendDescription")
                .IsNotNull(transform, "transform")
                .Check();

            *transform = null;

            // BitCast reinterprets the native struct's bits as BlendDescription without converting
            // field by field, so the two types must have the same size and layout.
            var blendDescription2 = Unsafe.BitCast<D2D1_BLEND_DESCRIPTION, BlendDescription>(*blendDescription);
            // The checked cast makes a numInputs above int.MaxValue fail with an overflow instead
            // of wrapping to a negative count.
            using (var transformT = this.GetObject().CreateBlendTransform(checked((int)numInputs), in blendDescription2))
            {
                ComObject.GetIUnknown(transformT, transform).ThrowOnError();
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateBorderTransform(
        D2D1_EXTEND_MODE extendModeX,
        D2D1_EXTEND_MODE extendModeY,
        ID2D1BorderTransform** transform)
    {
        try
        {
            Validate.IsNotNull(transform);

            *transform = null;

            // The extend modes are cast by numeric value only; range checking, if any, is left to
            // the wrapped object.
            using (var transformT = this.GetObject().CreateBorderTransform((ExtendMode)extendModeX, (ExtendMode)extendModeY))
            {
                ComObject.GetIUnknown(transformT, transform).ThrowOnError();
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateOffsetTransform(
        POINT offset,
        ID2D1OffsetTransform** transform)
    {
        try
        {
            Validate.IsNotNull(transform);

            *transform = null;

            // POINT's two 32-bit coordinates are reinterpreted bit for bit as a Point2Int32.
            using (var transformT = this.GetObject().CreateOffsetTransform(Unsafe.BitCast<POINT, Point2Int32>(offset)))
            {
                ComObject.GetIUnknown(transformT, transform).ThrowOnError();
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public unsafe HRESULT LoadVertexShader(
        Guid* resourceId,
        byte* shaderBuffer,
        uint shaderBufferCount)
    {
        // Reports E_NOTIMPL without reading any argument.
        return E.E_NOTIMPL;
    }

    /// <summary>
    /// Converts native resource-texture properties into the managed form and reads only as many
    /// array entries as dimensions says. For example, dimensions 2 with extents {256, 128} gives
    /// extent0=256, extent1=128 and extent2=0, and extendMode2 is set to 0.
    /// </summary>
    private static unsafe ResourceTextureProperties ConvertResourceTextureProperties(
        in D2D1_RESOURCE_TEXTURE_PROPERTIES properties)
    {
        // The checked cast runs before the range test, so a value above int.MaxValue throws
        // OverflowException rather than ArgumentOutOfRangeException.
        var dimensions = checked((int)properties.dimensions);

        if (dimensions < 1 || dimensions > 3)
        {
            throw new ArgumentOutOfRangeException(
                nameof(properties),
                "dimensions must be 1, 2, or 3");
        }

        Validate.Begin()
            .IsNotNull(properties.extents, "extents")
            .IsNotNull(properties.extendModes, "extendModes")
            .Check();

        // Index 0 is always read, since dimensions is at least 1 here. Higher indexes are read
        // only when dimensions reaches them.
        var extent0 = checked((int)properties.extents[0]);

        var extent1 = dimensions >= 2
            ? checked((int)properties.extents[1])
            : 0;

        var extent2 = dimensions >= 3
            ? checked((int)properties.extents[2])
            : 0;

        var extendMode0 = (ExtendMode)properties.extendModes[0];

        var extendMode1 = dimensions >= 2
            ? (ExtendMode)properties.extendModes[1]
            : 0;

        var extendMode2 = dimensions >= 3
            ? (ExtendMode)properties.extendModes[2]
            : 0;

        return new ResourceTextureProperties(
            dimensions,
            extent0,
            extent1,
            extent2,
            properties.bufferPrecision,
            properties.channelDepth,
            properties.filter,
            extendMode0,
            extendMode1,
            extendMode2);
    }

    /// <summary>
    /// Reads dimensions minus one strides and fills the unused ones with 0. With dimensions 1
    /// nothing is read and (0, 0) is returned; with 3, strides[0] and strides[1] are both read.
    /// </summary>
    private static unsafe ResourceTextureStrides ReadStrides(uint* strides, int dimensions)
    {
        var stride0 = dimensions >= 2
            ? strides[0]
            : 0;

        var stride1 = dimensions >= 3
            ? strides[1]
            : 0;

        return new(stride0, stride1);
    }

    public unsafe HRESULT CreateVertexBuffer(
        D2D1_VERTEX_BUFFER_PROPERTIES* vertexBufferProperties,
        Guid* resourceId,
        D2D1_CUSTOM_VERTEX_BUFFER_PROPERTIES* customVertexBufferProperties,
        ID2D1VertexBuffer** buffer)
    {
        // Even though the method is not implemented, a non-null out-parameter is set to null so
        // the caller never sees an uninitialized pointer.
        if (buffer != null)
        {
            *buffer = null;
        }

        return E.E_NOTIMPL;
    }

    public unsafe HRESULT FindVertexBuffer(
        Guid* resourceId,
        ID2D1VertexBuffer** buffer)
    {
        if (buffer != null)
        {
            *buffer = null;
        }

        return E.E_NOTIMPL;
    }

    public unsafe HRESULT CreateColorContext(D2D1_COLOR_SPACE space,
        byte* profile,
        uint profileSize,
        ID2D1ColorContext** colorContext)
    {
        try
        {
            Validate.IsNotNull(colorContext);
            *colorContext = null;

            var objectT = this.GetObject();

            // Only D2D1_COLOR_SPACE_CUSTOM reads the profile bytes. Every other value is cast to
            // DeviceColorSpace, and profile and profileSize are ignored.
            using var colorContextT = space != D2D1_COLOR_SPACE.D2D1_COLOR_SPACE_CUSTOM
                ? objectT.CreateColorContext((DeviceColorSpace)space)
                : objectT.CreateColorContext(ReadProfile(profile, profileSize));

            ComObject.GetIUnknown(colorContextT, colorContext).ThrowOnError();

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Returns a span over the caller's memory without copying it, so the span is valid only while
    /// that buffer is alive, which here means for the duration of the call.
    /// </summary>
    private static unsafe ReadOnlySpan<byte> ReadProfile(byte* profile, uint profileSize)
    {
        if (profileSize > 0)
        {
            // A null profile is allowed only when the size is zero, which yields an empty span.
            Validate.IsNotNull(profile);
        }

        var profileSpan = new ReadOnlySpan<byte>(profile, checked((int)profileSize));
        return profileSpan;
    }

    public unsafe HRESULT CreateColorContextFromFilename(
        char* filename,
        ID2D1ColorContext** colorContext)
    {
        if (colorContext != null)
        {
            *colorContext = null;
        }

        return E.E_NOTIMPL;
    }

    public unsafe HRESULT CreateColorContextFromWicColorContext(
        IWICColorContext* wicColorContext,
        ID2D1ColorContext** colorContext)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(wicColorContext, "wicColorContext")
                .IsNotNull(colorContext, "colorContext")
                .Check();

            *colorContext = null;

            // Wraps the native WIC color context as a managed IColorContext. The reference is
            // disposed once the new color context has been handed out.
            using (var imagingColorContext = ComObjectRef.CreateRef<IColorContext>(wicColorContext).NotNull("ComObjectRef.CreateRef<IColorContext>(wicColorContext)"))
            {
                using (var colorContextT = this.GetObject().CreateColorContext(imagingColorContext))
                {
                    ComObject.GetIUnknown(colorContextT, colorContext).ThrowOnError();
                }
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public unsafe HRESULT CheckFeatureSupport(
        D2D1_FEATURE feature,
        void* featureSupportData,
        uint featureSupportDataSize)
    {
        try
        {
            // As elsewhere, a null buffer is accepted only for a zero size.
            if (featureSupportDataSize > 0)
            {
                Validate.IsNotNull(featureSupportData);
            }

            byte* pData = (byte*)featureSupportData;
            Span<byte> data = new(pData, checked((int)featureSupportDataSize));
            // The span points straight at the caller's buffer, so whatever the wrapped object
            // writes into it becomes the result. Checking the buffer size against the feature is
            // left to that object.
            this.GetObject().CheckFeatureSupport((DeviceFeature)feature, data);

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Returns BOOL rather than an HRESULT, so on an exception it returns false. To the caller that
    /// looks the same as "not supported", except through the tunneled exception.
    /// </summary>
    public BOOL IsBufferPrecisionSupported(D2D1_BUFFER_PRECISION bufferPrecision)
    {
        try
        {
            return this.GetObject().IsBufferPrecisionSupported((BufferPrecision)bufferPrecision);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return false;
        }
    }

    public unsafe HRESULT CreateLookupTable3D(
        D2D1_BUFFER_PRECISION precision,
        uint* extents,
        byte* data,
        uint dataCount,
        uint* strides,
        ID2D1LookupTable3D** lookupTable)
    {
        try
        {
            // The pointer checks imply that extents must hold three entries and strides two,
            // because those indexes are read below without any count.
            Validate.Begin()
                .IsNotNull(extents, "extents")
                .IsNotNull(strides, "strides")
                .IsNotNull(lookupTable, "lookupTable")
                .Check();

            *lookupTable = null;

            // Table data may be null only when dataCount is zero.
            if (dataCount > 0)
            {
                Validate.IsNotNull(data);
            }

            // Extents and dataCount go through checked int conversions, while the two strides are
            // passed on as unsigned values unchanged.
            using (var lookupTableT = this.GetObject().CreateLookupTable3D(
                (BufferPrecision)precision,
                checked((int)extents[0]),
                checked((int)extents[1]),
                checked((int)extents[2]),
                new ExtentPtr<byte>(data, checked((int)dataCount)),
                strides[0],
                strides[1]))
            {
                ComObject.GetIUnknown(lookupTableT, lookupTable).ThrowOnError();
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateColorContextFromDxgiColorSpace(
        DXGI_COLOR_SPACE_TYPE colorSpace,
        ID2D1ColorContext1** colorContext)
    {
        try
        {
            Validate.IsNotNull(colorContext);

            *colorContext = null;

            // The DXGI color-space value is cast by number to the managed DxgiColorSpace enum.
            using (var colorContextT = this.GetObject().CreateColorContext((Dxgi.DxgiColorSpace)colorSpace))
            {
                ComObject.GetIUnknown(colorContextT, colorContext).ThrowOnError();
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateColorContextFromSimpleColorProfile(
        D2D1_SIMPLE_COLOR_PROFILE* simpleProfile,
        ID2D1ColorContext1** colorContext)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(simpleProfile, "simpleProfile")
                .IsNotNull(colorContext, "colorContext")
                .Check();

            *colorContext = null;

            // Bit-cast in the same way as the blend description, which relies on
            // SimpleColorProfile having the same layout as the native struct.
            var simpleProfileT = Unsafe.BitCast<D2D1_SIMPLE_COLOR_PROFILE, SimpleColorProfile>(*simpleProfile);
            using (var colorContextT = this.GetObject().CreateColorContext(simpleProfileT))
            {
                ComObject.GetIUnknown(colorContextT, colorContext).ThrowOnError();
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
