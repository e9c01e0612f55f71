/*
 * Contracts for lookup textures bound to pixel shaders. A common interface gives dimension count,
 * precision, channel depth, filter, optional resource ID and per-axis extend mode. The 1D, 2D and
 * 3D variants add per-axis extents and Update overloads that copy bytes in. Each Update either
 * copies the whole texture or is limited to a min/max extent range on each axis, and takes a row
 * stride from 2D up and a plane stride in 3D. A separate internal interface yields the device
 * resource texture for a given effect context.
 */
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Effects
{
    internal interface IPixelShaderResourceTexture
        : IObjectRef
    {
        int Dimensions { get; }

        int GetExtent(int dimension);

        BufferPrecision BufferPrecision { get; }

        ChannelDepth ChannelDepth { get; }

        TextureFilter Filter { get; }

        Guid? ResourceID { get; }

        ExtendMode GetExtendMode(int dimension);
    }

    internal interface IPixelShaderResourceTexture1D
        : IPixelShaderResourceTexture
    {
        int ExtentX { get; }

        ExtendMode ExtendModeX { get; }

        void Update(ExtentPtr<byte> data);

        void Update(ExtentPtr<byte> data, int minExtentX, int maxExtentX);
    }

    internal interface IPixelShaderResourceTexture2D
        : IPixelShaderResourceTexture
    {
        int ExtentX { get; }
        int ExtentY { get; }

        ExtendMode ExtendModeX { get; }
        ExtendMode ExtendModeY { get; }

        /// <summary>
        /// rowStride is the byte step between consecutive rows in data.
        /// </summary>
        void Update(ExtentPtr<byte> data, uint rowStride);

        void Update(ExtentPtr<byte> data, uint rowStride, int minExtentX, int minExtentY, int maxExtentX, int maxExtentY);
    }

    internal interface IPixelShaderResourceTexture3D
        : IPixelShaderResourceTexture
    {
        int ExtentX { get; }
        int ExtentY { get; }
        int ExtentZ { get; }

        ExtendMode ExtendModeX { get; }
        ExtendMode ExtendModeY { get; }
        ExtendMode ExtendModeZ { get; }

        /// <summary>
        /// planeStride is the byte step between consecutive 2D slices along Z; rowStride still
        /// steps rows within each slice.
        /// </summary>
        void Update(ExtentPtr<byte> data, uint rowStride, uint planeStride);

        void Update(ExtentPtr<byte> data, uint rowStride, uint planeStride, int minExtentX, int minExtentY, int minExtentZ, int maxExtentX, int maxExtentY, int maxExtentZ);
    }

    internal interface IPixelShaderResourceTextureInternal
        : IObjectRef
    {
        IResourceTexture GetOrCreate(IDeviceEffectContext effectContext);
    }
}
