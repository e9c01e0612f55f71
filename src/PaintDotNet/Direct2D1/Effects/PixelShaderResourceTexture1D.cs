/*
 * Builds and refreshes a one-dimensional pixel shader resource texture by passing a dimension
 * count of 1 and a description to the PixelShaderResourceTexture base. The description holds
 * width, buffer precision, channel depth, filter and extend mode. Two constructors take the format
 * explicitly: one creates the texture with no initial data, the other fills it from raw bytes. The
 * typed-data constructors infer precision and channel count from the element type, take the width
 * from the element count, and hand the data to the base as bytes. The Update overloads then
 * rewrite either the whole texture or a span along X.
 */
using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed unsafe class PixelShaderResourceTexture1D : PixelShaderResourceTexture, IPixelShaderResourceTexture1D
{
    /// <summary>
    /// Width and format are fixed here but no data is supplied, so the contents come from later
    /// Update calls.
    /// </summary>
    public PixelShaderResourceTexture1D(
        int extentX,
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth,
        TextureFilter filter,
        ExtendMode extendMode,
        in Guid? resourceID = null)
        : base(
            1,
            new(
                extentX,
                bufferPrecision,
                channelDepth,
                filter,
                extendMode),
                in resourceID)
    {
    }

    /// <summary>
    /// The given precision and channel depth tell the base how to read the raw bytes, so the byte
    /// count has to match that format and extentX.
    /// </summary>
    public PixelShaderResourceTexture1D(
        ExtentPtr<byte> data,
        int extentX,
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth,
        TextureFilter filter,
        ExtendMode extendMode,
        in Guid? resourceID = null)
        : base(
            1,
            new(
                extentX,
                bufferPrecision,
                channelDepth,
                filter,
                extendMode),
            data,
            new(),
            in resourceID)
    {
    }

    /// <summary>
    /// Each byte is one single-channel 8-bit unsigned texel, so 256 bytes give a texture 256 texels
    /// wide.
    /// </summary>
    public PixelShaderResourceTexture1D(
        ExtentPtr<byte> data,
        TextureFilter filter = TextureFilter.MinMagMipLinear,
        ExtendMode extendMode = ExtendMode.Clamp,
        in Guid? resourceID = null)
        : base(
            1,
            new(
                checked(data.Length),
                BufferPrecision.Bits8UInt,
                ChannelDepth.One,
                filter,
                extendMode),
            data,
            new(),
            in resourceID)
    {
    }

    /// <summary>
    /// Each ushort is one single-channel texel, read as a normalized value rather than as an
    /// integer.
    /// </summary>
    public PixelShaderResourceTexture1D(
        ExtentPtr<ushort> data,
        TextureFilter filter = TextureFilter.MinMagMipLinear,
        ExtendMode extendMode = ExtendMode.Clamp,
        in Guid? resourceID = null)
        : base(
            1,
            new(
                checked(data.Length),
                BufferPrecision.Bits16UIntNormalized,
                ChannelDepth.One,
                filter,
                extendMode),
            data.Cast<byte>(),
            new(),
            in resourceID)
    {
    }

    /// <summary>
    /// Each Half is one single-channel 16-bit float texel.
    /// </summary>
    public PixelShaderResourceTexture1D(
        ExtentPtr<Half> data,
        TextureFilter filter = TextureFilter.MinMagMipLinear,
        ExtendMode extendMode = ExtendMode.Clamp,
        in Guid? resourceID = null)
        : base(
            1,
            new(
                checked(data.Length),
                BufferPrecision.Bits16Float,
                ChannelDepth.One,
                filter,
                extendMode),
            data.Cast<byte>(),
            new(),
            in resourceID)
    {
    }

    /// <summary>
    /// Each float is one single-channel 32-bit float texel, so the width equals the number of
    /// floats.
    /// </summary>
    public PixelShaderResourceTexture1D(
        ExtentPtr<float> data,
        TextureFilter filter = TextureFilter.MinMagMipLinear,
        ExtendMode extendMode = ExtendMode.Clamp,
        in Guid? resourceID = null)
        : base(
            1,
            new(
                checked(data.Length),
                BufferPrecision.Bits32Float,
                ChannelDepth.One,
                filter,
                extendMode),
            data.Cast<byte>(),
            new(),
            in resourceID)
    {
    }

    /// <summary>
    /// Each Vector4Float is one four-channel texel, so 64 vectors give a width of 64, not 256.
    /// </summary>
    public PixelShaderResourceTexture1D(
        ExtentPtr<Vector4Float> data,
        TextureFilter filter = TextureFilter.MinMagMipLinear,
        ExtendMode extendMode = ExtendMode.Clamp,
        in Guid? resourceID = null)
        : base(
            1,
            new(
                checked(data.Length),
                BufferPrecision.Bits32Float,
                ChannelDepth.Four,
                filter,
                extendMode),
            data.Cast<byte>(),
            new(),
            in resourceID)
    {
    }

    /// <summary>
    /// Dimension 0 is the only axis of a one-dimensional texture.
    /// </summary>
    public int ExtentX
        => GetExtent(0);

    public ExtendMode ExtendModeX
        => GetExtendMode(0);

    /// <summary>
    /// Passing null extents makes the update cover the whole texture instead of a range.
    /// </summary>
    public void Update(ExtentPtr<byte> data)
        => Update(
            null,
            data,
            new());

    /// <summary>
    /// Only the span from minExtentX to maxExtentX along X is rewritten.
    /// </summary>
    public void Update(ExtentPtr<byte> data, int minExtentX, int maxExtentX)
        => Update(
            new ResourceTextureExtents(minExtentX, maxExtentX),
            data,
            new());
}
