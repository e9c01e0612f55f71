/*
 * Each slot reads its native arguments into managed values and calls the managed effect context
 * from GetObject(). Where an interface comes back, ComObject.GetIUnknown writes it to the out
 * pointer inside a using block, so the managed reference is released right after. Native byte
 * buffers reach the managed side as spans or extents over native memory for the length of the
 * call.
 */
using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The effect context slots for effects, shaders, resource textures and bounds adjustment, in the
/// pattern of the other members: out pointers are cleared first, the managed context does the work,
/// and an exception becomes the returned HRESULT (kept for the managed caller).
/// </summary>
unsafe partial struct CD2D1EffectContextCcw
{
    public HRESULT CreateEffect(
        Guid* effectId,
        ID2D1Effect** effect)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(effectId)
                .IsNotNull(effect)
                .Check();

            *effect = null;

            // The effect ID is read as a DeviceEffectID through a pointer cast; the cleared out
            // pointer stays null if creation throws.
            using (var effectT = this.GetObject().CreateEffect(in *(DeviceEffectID*)effectId))
            {
                ComObject.GetIUnknown(effectT, effect).ThrowOnError();
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// The output rectangle is required because it is dereferenced for the conversion.
    /// </summary>
    public HRESULT CreateBoundsAdjustmentTransform(
        RECT* outputRectangle,
        ID2D1BoundsAdjustmentTransform** transform)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(outputRectangle)
                .IsNotNull(transform)
                .Check();

            *transform = null;

            // The native RECT is converted to a RectInt32 with __cast before the managed call.
            using (var transformT = this.GetObject().CreateBoundsAdjustmentTransform((RectInt32)CastOperators.__cast(in *outputRectangle)))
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

    public HRESULT LoadPixelShader(
        Guid* shaderId,
        byte* shaderBuffer,
        uint shaderBufferCount)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(shaderId)
                .IsNotNull(shaderBuffer)
                .Check();

            // The span points straight at the native buffer. The count is narrowed with checked,
            // so a count above int.MaxValue throws, and a zero count with a non-null buffer gives
            // an empty span.
            this.GetObject().LoadPixelShader(*shaderId, new ReadOnlySpan<byte>(shaderBuffer, checked((int)shaderBufferCount)));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT LoadComputeShader(
        Guid* resourceId,
        byte* shaderBuffer,
        uint shaderBufferCount)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(resourceId)
                .IsNotNull(shaderBuffer)
                .Check();

            // Works the same as LoadPixelShader, keyed by the resource ID.
            this.GetObject().LoadComputeShader(*resourceId, new ReadOnlySpan<byte>(shaderBuffer, checked((int)shaderBufferCount)));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// A null ID or an exception reads as not loaded, since the slot has no HRESULT.
    /// </summary>
    public BOOL IsShaderLoaded(Guid* shaderId)
    {
        try
        {
            // The && short-circuit keeps a null pointer from being dereferenced.
            return shaderId != null && this.GetObject().IsShaderLoaded(*shaderId);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return false;
        }
    }

    /// <summary>
    /// A null resource ID makes a texture that cannot be found again; strides are read only for 2D
    /// and 3D textures, as ReadStrides describes.
    /// </summary>
    public HRESULT CreateResourceTexture(
        Guid* resourceId,
        D2D1_RESOURCE_TEXTURE_PROPERTIES* resourceTextureProperties,
        byte* data,
        uint* strides,
        uint dataSize,
        ID2D1ResourceTexture** resourceTexture)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(resourceTextureProperties)
                .IsNotNull(resourceTexture)
                .Check();

            *resourceTexture = null;

            // The properties are converted first. The dimensions count is narrowed with checked
            // before it is passed to ReadStrides, so a value above int.MaxValue throws before any
            // texture is made.
            ResourceTextureProperties properties = ConvertResourceTextureProperties(in *resourceTextureProperties);
            int dimensions = checked((int)resourceTextureProperties->dimensions);
            Guid? resourceIdT = resourceId != null ? *resourceId : null;
            // Strides are optional, and without them null is passed on.
            ResourceTextureStrides? stridesT = strides != null ? ReadStrides(strides, dimensions) : null;

            // The data pointer and dataSize are passed together as one ExtentPtr for the managed
            // context to read.
            using (var resourceTextureT = this.GetObject().CreateResourceTexture(
                in resourceIdT,
                in properties,
                new ExtentPtr<byte>(data, dataSize),
                stridesT))
            {
                ComObject.GetIUnknown(resourceTextureT, resourceTexture).ThrowOnError();
            }

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT FindResourceTexture(
        Guid* resourceId,
        ID2D1ResourceTexture** resourceTexture)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(resourceId)
                .IsNotNull(resourceTexture)
                .Check();

            *resourceTexture = null;

            // Unlike CreateResourceTexture, the ID is required here and is read in place by
            // reference.
            using (var resourceTextureT = this.GetObject().FindResourceTexture(in *resourceId))
            {
                ComObject.GetIUnknown(resourceTextureT, resourceTexture).ThrowOnError();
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
