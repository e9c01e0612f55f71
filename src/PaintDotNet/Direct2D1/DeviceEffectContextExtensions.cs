using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides extensions for the <see cref="IDeviceEffectContext"/> interface.
/// </summary>
public static class DeviceEffectContextExtensions
{
    /// <summary>
    /// Load a compute shader to the device context, store it in an internal dictionary, and associate it with an ID.
    /// </summary>
    /// <param name="effectContext">The device effect context.</param>
    /// <param name="shaderID">The <see cref="ShaderID"/> of the shader to load.</param>
    /// <param name="buffer">The shader object buffer.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static void LoadComputeShader(this IDeviceEffectContext effectContext, in ShaderID shaderID, ReadOnlyMemory<byte> buffer)
    {
        Validate.IsNotNull(effectContext);

        // The span is read only during the call; the shader bytes must be copied before it
        // returns.
        effectContext.LoadComputeShader(in shaderID, buffer.Span);
    }

    /// <summary>
    /// Load a pixel shader to the device context, store it in an internal dictionary, and associate it with an ID.
    /// </summary>
    /// <param name="effectContext">The device effect context.</param>
    /// <param name="shaderID">The <see cref="ShaderID"/> of the shader to load.</param>
    /// <param name="buffer">The shader object buffer.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static void LoadPixelShader(this IDeviceEffectContext effectContext, in ShaderID shaderID, ReadOnlyMemory<byte> buffer)
    {
        Validate.IsNotNull(effectContext);

        effectContext.LoadPixelShader(in shaderID, buffer.Span);
    }

    /// <summary>
    /// Creates a resource texture object that represents the resource texture shader language (HLSL) type <see cref="Texture1D"/> or <see cref="Texture2D"/> or <see cref="Texture3D"/>
    /// and associates it with an ID for subsequent use by the shader.
    /// </summary>
    /// <param name="effectContext">The device effect context.</param>
    /// <param name="resourceID">The unique ID of the resource since it is shared among all instances of the effect.</param>
    /// <param name="resourceTextureProperties">The properties of a resource texture object.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IResourceTexture CreateResourceTexture(this IDeviceEffectContext effectContext, in Guid? resourceID, in ResourceTextureProperties resourceTextureProperties)
    {
        Validate.IsNotNull(effectContext);

        // No initial data or strides, so the texture contents start undefined until updated.
        return effectContext.CreateResourceTexture(in resourceID, in resourceTextureProperties, default, null);
    }

    /// <summary>
    /// Creates a resource texture object that represents the resource texture shader language (HLSL) type <see cref="Texture1D"/>
    /// and associates it with an ID for subsequent use by the shader.
    /// </summary>
    /// <param name="effectContext">The device effect context.</param>
    /// <param name="resourceID">The unique ID of the resource since it is shared among all instances of the effect.</param>
    /// <param name="extentX">The length of the <see cref="Texture1D"/> object.</param>
    /// <param name="bufferPrecision">The bit depth of the per-channel data in the resource texture.</param>
    /// <param name="channelDepth">The number of channels the HLSL object has.</param>
    /// <param name="filter">The filter used for the input resource texture.</param>
    /// <param name="extendMode">The sampling boundary behavior of the resource.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IResourceTexture CreateResourceTexture1D(this IDeviceEffectContext effectContext, in Guid? resourceID, int extentX, BufferPrecision bufferPrecision, ChannelDepth channelDepth, TextureFilter filter, ExtendMode extendMode)
    {
        // Delegates to the no-data overload, which does the null check.
        return effectContext.CreateResourceTexture(in resourceID, new(extentX, bufferPrecision, channelDepth, filter, extendMode));
    }

    /// <summary>
    /// Creates a resource texture object that represents the resource texture shader language (HLSL) type <see cref="Texture1D"/> in a shader
    /// and associates it with an ID for subsequent use by the shader.
    /// </summary>
    /// <param name="effectContext">The device effect context.</param>
    /// <param name="resourceID">The unique ID of the resource since it is shared among all instances of the effect.</param>
    /// <param name="extentX">The length of the <see cref="Texture1D"/> object.</param>
    /// <param name="bufferPrecision">The bit depth of the per-channel data in the resource texture.</param>
    /// <param name="channelDepth">The number of channels the HLSL object has.</param>
    /// <param name="filter">The filter used for the input resource texture.</param>
    /// <param name="extendMode">The sampling boundary behavior of the resource.</param>
    /// <param name="data">The initial data of the resource texture. This data will be copied to the new resource.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IResourceTexture CreateResourceTexture1D<T>(this IDeviceEffectContext effectContext, in Guid? resourceID, int extentX, BufferPrecision bufferPrecision, ChannelDepth channelDepth, TextureFilter filter, ExtendMode extendMode, ExtentPtr<T> data) where T : unmanaged
    {
        Validate.IsNotNull(effectContext);

        // A 1D texture has no row or plane stride, so default strides are passed; the data is
        // reinterpreted as bytes.
        return effectContext.CreateResourceTexture(in resourceID, new(extentX, bufferPrecision, channelDepth, filter, extendMode), data.Cast<byte>(), new ResourceTextureStrides());
    }

    /// <summary>
    /// Creates a resource texture object that represents the resource texture shader language (HLSL) type <see cref="Texture2D"/>
    /// and associates it with an ID for subsequent use by the shader.
    /// </summary>
    /// <param name="effectContext">The device effect context.</param>
    /// <param name="resourceID">The unique ID of the resource since it is shared among all instances of the effect.</param>
    /// <param name="extentX">The length of the <see cref="Texture2D"/> object.</param>
    /// <param name="extentY">The height of the <see cref="Texture2D"/> object.</param>
    /// <param name="bufferPrecision">The bit depth of the per-channel data in the resource texture.</param>
    /// <param name="channelDepth">The number of channels the HLSL object has.</param>
    /// <param name="filter">The filter used for the input resource texture.</param>
    /// <param name="extendModeX">The sampling outside the X dimension behavior of the resource.</param>
    /// <param name="extendModeY">The sampling outside the Y dimension behavior of the resource.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IResourceTexture CreateResourceTexture2D(this IDeviceEffectContext effectContext, in Guid? resourceID, int extentX, int extentY, BufferPrecision bufferPrecision, ChannelDepth channelDepth, TextureFilter filter, ExtendMode extendModeX, ExtendMode extendModeY)
    {
        return effectContext.CreateResourceTexture(in resourceID, new(extentX, extentY, bufferPrecision, channelDepth, filter, extendModeX, extendModeY));
    }

    /// <summary>
    /// Creates a resource texture object that represents the resource texture shader language (HLSL) type <see cref="Texture2D"/>
    /// and associates it with an ID for subsequent use by the shader.
    /// </summary>
    /// <param name="effectContext">The device effect context.</param>
    /// <param name="resourceID">The unique ID of the resource since it is shared among all instances of the effect.</param>
    /// <param name="extentX">The length of the <see cref="Texture2D"/> object.</param>
    /// <param name="extentY">The height of the <see cref="Texture2D"/> object.</param>
    /// <param name="bufferPrecision">The bit depth of the per-channel data in the resource texture.</param>
    /// <param name="channelDepth">The number of channels the HLSL object has.</param>
    /// <param name="filter">The filter used for the input resource texture.</param>
    /// <param name="extendModeX">The sampling outside the X dimension behavior of the resource.</param>
    /// <param name="extendModeY">The sampling outside the Y dimension behavior of the resource.</param>
    /// <param name="data">The initial data of the resource texture. This data will be copied to the new resource.</param>
    /// <param name="rowStride">The stride, in bytes, of each row of data in <paramref name="data"/>.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IResourceTexture CreateResourceTexture2D<T>(this IDeviceEffectContext effectContext, in Guid? resourceID, int extentX, int extentY, BufferPrecision bufferPrecision, ChannelDepth channelDepth, TextureFilter filter, ExtendMode extendModeX, ExtendMode extendModeY, ExtentPtr<T> data, uint rowStride) where T : unmanaged
    {
        Validate.IsNotNull(effectContext);

        // The row stride is in bytes, not elements of T. For example 16 float4 texels per row
        // gives 16 × 16 = 256 bytes.
        return effectContext.CreateResourceTexture(in resourceID, new(extentX, extentY, bufferPrecision, channelDepth, filter, extendModeX, extendModeY), data.Cast<byte>(), new ResourceTextureStrides(rowStride));
    }

    /// <summary>
    /// Creates a resource texture object that represents the resource texture shader language (HLSL) type <see cref="Texture3D"/>
    /// and associates it with an ID for subsequent use by the shader.
    /// </summary>
    /// <param name="effectContext">The device effect context.</param>
    /// <param name="resourceID">The unique ID of the resource since it is shared among all instances of the effect.</param>
    /// <param name="extentX">The length of the <see cref="Texture3D"/> object.</param>
    /// <param name="extentY">The height of the <see cref="Texture3D"/> object.</param>
    /// <param name="extentZ">The depth of the <see cref="Texture3D"/> object.</param>
    /// <param name="bufferPrecision">The bit depth of the per-channel data in the resource texture.</param>
    /// <param name="channelDepth">The number of channels the HLSL object has.</param>
    /// <param name="filter">The filter used for the input resource texture.</param>
    /// <param name="extendModeX">The sampling outside the X dimension behavior of the resource.</param>
    /// <param name="extendModeY">The sampling outside the Y dimension behavior of the resource.</param>
    /// <param name="extendModeZ">The sampling outside the Z dimension behavior of the resource.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IResourceTexture CreateResourceTexture3D(this IDeviceEffectContext effectContext, in Guid? resourceID, int extentX, int extentY, int extentZ, BufferPrecision bufferPrecision, ChannelDepth channelDepth, TextureFilter filter, ExtendMode extendModeX, ExtendMode extendModeY, ExtendMode extendModeZ)
    {
        return effectContext.CreateResourceTexture(in resourceID, new(extentX, extentY, extentZ, bufferPrecision, channelDepth, filter, extendModeX, extendModeY, extendModeZ));
    }

    /// <summary>
    /// Creates a resource texture object that represents the resource texture shader language (HLSL) type <see cref="Texture3D"/>
    /// and associates it with an ID for subsequent use by the shader.
    /// </summary>
    /// <param name="effectContext">The device effect context.</param>
    /// <param name="resourceID">The unique ID of the resource since it is shared among all instances of the effect.</param>
    /// <param name="extentX">The length of the <see cref="Texture3D"/> object.</param>
    /// <param name="extentY">The height of the <see cref="Texture3D"/> object.</param>
    /// <param name="extentZ">The depth of the <see cref="Texture3D"/> object.</param>
    /// <param name="bufferPrecision">The bit depth of the per-channel data in the resource texture.</param>
    /// <param name="channelDepth">The number of channels the HLSL object has.</param>
    /// <param name="filter">The filter used for the input resource texture.</param>
    /// <param name="extendModeX">The sampling outside the X dimension behavior of the resource.</param>
    /// <param name="extendModeY">The sampling outside the Y dimension behavior of the resource.</param>
    /// <param name="extendModeZ">The sampling outside the Z dimension behavior of the resource.</param>
    /// <param name="data">The initial data of the resource texture. This data will be copied to the new resource.</param>
    /// <param name="rowStride">The stride, in bytes, of each row of data in <paramref name="data"/>.</param>
    /// <param name="planeStride">The stride, in bytes, of each plane of data in <paramref name="data"/>.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    public static IResourceTexture CreateResourceTexture3D<T>(this IDeviceEffectContext effectContext, in Guid? resourceID, int extentX, int extentY, int extentZ, BufferPrecision bufferPrecision, ChannelDepth channelDepth, TextureFilter filter, ExtendMode extendModeX, ExtendMode extendModeY, ExtendMode extendModeZ, ExtentPtr<T> data, uint rowStride, uint planeStride) where T : unmanaged
    {
        Validate.IsNotNull(effectContext);

        // Both strides are in bytes. For example 4 × 4 rows of 64 bytes gives a row stride of 64
        // and a plane stride of 256.
        return effectContext.CreateResourceTexture(in resourceID, new(extentX, extentY, extentZ, bufferPrecision, channelDepth, filter, extendModeX, extendModeY, extendModeZ), data.Cast<byte>(), new ResourceTextureStrides(rowStride, planeStride));
    }
}
