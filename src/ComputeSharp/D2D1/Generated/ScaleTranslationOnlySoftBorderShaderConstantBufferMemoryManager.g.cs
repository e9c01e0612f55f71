using System;
using System.Buffers;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using ComputeSharp.D2D1.Interop;

#nullable enable

namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// A <see cref="MemoryManager{T}"/> type to back a 1D allocation of values of type <see cref="D2D1PixelShaderInputType"/>.
/// </summary>
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
internal sealed partial class PixelShaderInputMemoryManager28 : MemoryManager<D2D1PixelShaderInputType>
{
    /// <summary>
    /// The shared <see cref="PixelShaderInputMemoryManager28"/> instance.
    /// </summary>
    public static readonly PixelShaderInputMemoryManager28 Instance = new();

    /// <inheritdoc/>
    public override unsafe Span<D2D1PixelShaderInputType> GetSpan()
    {
        ref var r0 = ref Unsafe.AsRef(in Data.GetPinnableReference());

        return new(Unsafe.AsPointer(ref r0), Data.Length);
    }

    /// <inheritdoc/>
    public override Memory<D2D1PixelShaderInputType> Memory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.CreateMemory(Data.Length);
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
