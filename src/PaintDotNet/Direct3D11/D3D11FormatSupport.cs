/*
 * Bit flags describing the uses a device supports for a format. Each bit matches the native
 * constant, so the native result casts straight to this type without translation.
 */
using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// What a device can do with a format, as answered by CheckFormatSupport; values equal the native D3D11_FORMAT_SUPPORT.
/// </summary>
[Flags]
public enum D3D11FormatSupport
{
    None = 0,
    /// <summary>
    /// Flags combine by bitwise or. For example, a format usable as a 2D texture and a render
    /// target reports at least Texture2D | RenderTarget = 0x20 | 0x4000 = 0x4020, and a single use
    /// is tested with &amp;.
    /// </summary>
    Buffer = 0x1,
    IAVertexBuffer = 0x2,
    IAIndexBuffer = 0x4,
    SOBuffer = 0x8,
    Texture1D = 0x10,
    Texture2D = 0x20,
    Texture3D = 0x40,
    TextureCube = 0x80,
    ShaderLoad = 0x100,
    ShaderSample = 0x200,
    ShaderSampleComparison = 0x400,
    ShaderSampleMonoText = 0x800,
    Mip = 0x1000,
    MipAutoGen = 0x2000,
    RenderTarget = 0x4000,
    Blendable = 0x8000,
    DepthStencil = 0x10000,
    CpuLockable = 0x20000,
    MultisampleResolve = 0x40000,
    Display = 0x80000,
    CastWithinBitLayout = 0x100000,
    MultisampleRenderTarget = 0x200000,
    MultisampleLoad = 0x400000,
    ShaderGather = 0x800000,
    BackBufferCast = 0x1000000,
    TypedUnorderedAccessView = 0x2000000,
    ShaderGatherComparison = 0x4000000,
    DecoderOutput = 0x8000000,
    VideoProcessorOutput = 0x10000000,
    VideoProcessorInput = 0x20000000,
    VideoEncoder = 0x40000000,
}
