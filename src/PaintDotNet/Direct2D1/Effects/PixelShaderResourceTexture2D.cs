/*
 * Represents a two-dimensional texture that a pixel shader can read, built on the shared
 * PixelShaderResourceTexture base. Each constructor gives the base the dimension count 2 and a
 * descriptor of X and Y extents, precision, channel depth, filter and per-axis extend modes. Some
 * constructors also pass initial data with a row stride. The RegionPtr constructors take size,
 * buffer and stride from the region and pick the precision from the element type: byte, ushort,
 * Half and float give one channel at 8-bit normalized, 16-bit normalized, 16-bit float and 32-bit
 * float, and Vector4Float gives four 32-bit float channels. Axis properties read base slots by
 * index, 0 for X and 1 for Y.
 */
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// A read-only texture that can be bound as a shader resource to a pixel shader.
    /// </summary>
    internal sealed unsafe partial class PixelShaderResourceTexture2D
        : PixelShaderResourceTexture
        , IPixelShaderResourceTexture2D
    {
        /// <inheritdoc/>
        public PixelShaderResourceTexture2D(
            int extentX,
            int extentY,
            BufferPrecision bufferPrecision,
            ChannelDepth channelDepth,
            TextureFilter filter,
            ExtendMode extendModeX,
            ExtendMode extendModeY,
            in Guid? resourceID = null)
            : base(2, new(extentX, extentY, bufferPrecision, channelDepth, filter, extendModeX, extendModeY), resourceID)
        {
        }

        /// <inheritdoc/>
        public PixelShaderResourceTexture2D(
            ExtentPtr<byte> data,
            uint rowStride,
            int extentX,
            int extentY,
            BufferPrecision bufferPrecision,
            ChannelDepth channelDepth,
            TextureFilter filter,
            ExtendMode extendModeX,
            ExtendMode extendModeY,
            in Guid? resourceID = null)
            : base(2, new(extentX, extentY, bufferPrecision, channelDepth, filter, extendModeX, extendModeY), data, new(rowStride), resourceID)
        {
        }

        /// <inheritdoc/>
        public PixelShaderResourceTexture2D(
            RegionPtr<byte> data,
            TextureFilter filter = TextureFilter.MinMagMipLinear,
            ExtendMode extendModeX = ExtendMode.Clamp,
            ExtendMode extendModeY = ExtendMode.Clamp,
            in Guid? resourceID = null)
            : base(2, new(data.Width, data.Height, BufferPrecision.UInt8Normalized, ChannelDepth.X, filter, extendModeX, extendModeY), data.BufferExtent, new(checked((uint)data.Stride)), resourceID)
        {
        }

        /// <inheritdoc/>
        public PixelShaderResourceTexture2D(
            RegionPtr<ushort> data,
            TextureFilter filter = TextureFilter.MinMagMipLinear,
            ExtendMode extendModeX = ExtendMode.Clamp,
            ExtendMode extendModeY = ExtendMode.Clamp,
            in Guid? resourceID = null)
            : base(2, new(data.Width, data.Height, BufferPrecision.UInt16Normalized, ChannelDepth.X, filter, extendModeX, extendModeY), data.BufferExtent, new(checked((uint)data.Stride)), resourceID)
        {
        }

        /// <inheritdoc/>
        public PixelShaderResourceTexture2D(
            RegionPtr<Half> data,
            TextureFilter filter = TextureFilter.MinMagMipLinear,
            ExtendMode extendModeX = ExtendMode.Clamp,
            ExtendMode extendModeY = ExtendMode.Clamp,
            in Guid? resourceID = null)
            : base(2, new(data.Width, data.Height, BufferPrecision.Float16, ChannelDepth.X, filter, extendModeX, extendModeY), data.BufferExtent, new(checked((uint)data.Stride)), resourceID)
        {
        }

        /// <inheritdoc/>
        public PixelShaderResourceTexture2D(
            RegionPtr<float> data,
            TextureFilter filter = TextureFilter.MinMagMipLinear,
            ExtendMode extendModeX = ExtendMode.Clamp,
            ExtendMode extendModeY = ExtendMode.Clamp,
            in Guid? resourceID = null)
            : base(2, new(data.Width, data.Height, BufferPrecision.Float32, ChannelDepth.X, filter, extendModeX, extendModeY), data.BufferExtent, new(checked((uint)data.Stride)), resourceID)
        {
        }

        /// <inheritdoc/>
        public PixelShaderResourceTexture2D(
            RegionPtr<Vector4Float> data,
            TextureFilter filter = TextureFilter.MinMagMipLinear,
            ExtendMode extendModeX = ExtendMode.Clamp,
            ExtendMode extendModeY = ExtendMode.Clamp,
            in Guid? resourceID = null)
            : base(2, new(data.Width, data.Height, BufferPrecision.Float32, ChannelDepth.RGBA, filter, extendModeX, extendModeY), data.BufferExtent, new(checked((uint)data.Stride)), resourceID)
        {
        }

        /// <inheritdoc/>
        public int ExtentX => GetExtent(0);

        /// <inheritdoc/>
        public int ExtentY => GetExtent(1);

        /// <inheritdoc/>
        public ExtendMode ExtendModeX => GetExtendMode(0);

        /// <inheritdoc/>
        public ExtendMode ExtendModeY => GetExtendMode(1);

        /// <summary>
        /// Uploads new contents with no bounds: the base Update receives null for the extents, and
        /// rowStride is wrapped in the same single-value stride form the constructors use.
        /// </summary>
        public void Update(ExtentPtr<byte> data, uint rowStride)
        {
            // Null extents is the only difference from the bounded overload below.
            Update(null, data, new(rowStride));
        }

        /// <summary>
        /// Uploads new contents for only the box bounded by the minimum and maximum X and Y
        /// extents, with data and rowStride read as in the unbounded overload.
        /// </summary>
        public void Update(ExtentPtr<byte> data, uint rowStride, int minExtentX, int minExtentY, int maxExtentX, int maxExtentY)
        {
            // Declared nullable so that both overloads reach the same base Update. The four values
            // are packed in min-X, min-Y, max-X, max-Y order, so swapping arguments at a call site
            // changes the box without any error here.
            ResourceTextureExtents? extents = new(minExtentX, minExtentY, maxExtentX, maxExtentY);
            Update(extents, data, new(rowStride));
        }
    }
}
