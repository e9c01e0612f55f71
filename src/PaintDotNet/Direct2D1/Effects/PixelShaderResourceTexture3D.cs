/*
 * Represents a three-dimensional texture that a pixel shader can read, built on the same
 * PixelShaderResourceTexture base as the 2D form. Constructors pass the dimension count 3 and a
 * descriptor with X, Y and Z extents, precision, channel depth, filter and one extend mode per
 * axis. The data constructor also passes initial data laid out by a row stride and a plane stride.
 * Axis properties read base slots by index 0, 1 and 2. Both Update methods end in the base Update
 * with either null or a six-value extents box.
 */
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// A read-only texture that can be bound as a shader resource to a pixel shader.
    /// </summary>
    internal sealed unsafe class PixelShaderResourceTexture3D
        : PixelShaderResourceTexture
        , IPixelShaderResourceTexture3D
    {
        /// <inheritdoc/>
        public PixelShaderResourceTexture3D(
            int extentX,
            int extentY,
            int extentZ,
            BufferPrecision bufferPrecision,
            ChannelDepth channelDepth,
            TextureFilter filter,
            ExtendMode extendModeX,
            ExtendMode extendModeY,
            ExtendMode extendModeZ,
            in Guid? resourceID = null)
            : base(3, new(extentX, extentY, extentZ, bufferPrecision, channelDepth, filter, extendModeX, extendModeY, extendModeZ), resourceID)
        {
        }

        /// <inheritdoc/>
        public PixelShaderResourceTexture3D(
            ExtentPtr<byte> data,
            uint rowStride,
            uint planeStride,
            int extentX,
            int extentY,
            int extentZ,
            BufferPrecision bufferPrecision,
            ChannelDepth channelDepth,
            TextureFilter filter,
            ExtendMode extendModeX,
            ExtendMode extendModeY,
            ExtendMode extendModeZ,
            in Guid? resourceID = null)
            : base(3, new(extentX, extentY, extentZ, bufferPrecision, channelDepth, filter, extendModeX, extendModeY, extendModeZ), data, new(rowStride, planeStride), resourceID)
        {
        }

        /// <inheritdoc/>
        public int ExtentX => GetExtent(0);

        /// <inheritdoc/>
        public int ExtentY => GetExtent(1);

        /// <inheritdoc/>
        public int ExtentZ => GetExtent(2);

        /// <inheritdoc/>
        public ExtendMode ExtendModeX => GetExtendMode(0);

        /// <inheritdoc/>
        public ExtendMode ExtendModeY => GetExtendMode(1);

        /// <inheritdoc/>
        public ExtendMode ExtendModeZ => GetExtendMode(2);

        /// <summary>
        /// Uploads new contents with no bounds. rowStride and planeStride are packed together in
        /// the same two-value stride form the data constructor uses.
        /// </summary>
        public void Update(ExtentPtr<byte> data, uint rowStride, uint planeStride)
        {
            Update(null, data, new(rowStride, planeStride));
        }

        public void Update(ExtentPtr<byte> data, uint rowStride, uint planeStride, int minExtentX, int minExtentY, int minExtentZ, int maxExtentX, int maxExtentY, int maxExtentZ)
        {
            // Values are packed as all three minima, then all three maxima, matching the parameter
            // order, so swapped arguments change the box without any error here.
            ResourceTextureExtents? extents = new(minExtentX, minExtentY, minExtentZ, maxExtentX, maxExtentY, maxExtentZ);
            Update(extents, data, new(rowStride, planeStride));
        }
    }
}
