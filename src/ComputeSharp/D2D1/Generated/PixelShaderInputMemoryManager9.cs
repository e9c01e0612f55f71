using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp.D2D1.Interop;

namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// Generated resouce type info for <see cref="global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader"/>.
/// </summary>
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
internal sealed partial class PixelShaderInputMemoryManager9 : MemoryManager<D2D1PixelShaderInputType>
{
    /// <summary>
    /// Gets the singleton <see cref="PixelShaderInputMemoryManager9"/> instance.
    /// </summary>
    public static readonly PixelShaderInputMemoryManager9 Instance = new();

    /// <inheritdoc/>
    public override unsafe Span<D2D1PixelShaderInputType> GetSpan()
    {
        return new(Unsafe.AsPointer(ref MemoryMarshal.GetReference(Data)), Data.Length);
    }

    /// <inheritdoc/>
    public override Memory<D2D1PixelShaderInputType> Memory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => CreateMemory(Data.Length);
    }

    /// <inheritdoc/>
    public override void Unpin()
    {
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
    }
}
