using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp.D2D1.Interop;

namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// A custom <see cref="MemoryManager{T}"/> type to wrap <see cref="D2D1PixelShaderInputType"/> values.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
sealed partial class PixelShaderInputMemoryManager12 : MemoryManager<D2D1PixelShaderInputType>
{
    /// <summary>
    /// Gets the singleton <see cref="PixelShaderInputMemoryManager12"/> instance.
    /// </summary>
    public static readonly PixelShaderInputMemoryManager12 Instance = new();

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
