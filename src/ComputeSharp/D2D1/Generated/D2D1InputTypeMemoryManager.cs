using ComputeSharp.D2D1.Interop;
using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable IL3000 // Avoid accessing Assembly file path when publishing as a single file
#pragma warning disable CS0649 // Field will never be assigned to
#pragma warning disable CS0169 // The field is never used
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace ComputeSharp.D2D1.Generated;

/// <inheritdoc cref="D2D1PixelShaderInputType"/>
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[ExcludeFromCodeCoverage]
[DebuggerNonUserCode]
internal sealed unsafe partial class D2D1InputTypeMemoryManager : MemoryManager<D2D1PixelShaderInputType>
{
    /// <summary>The singleton <see cref="MemoryManager{T}"/> instance to use for buffers.</summary>
    public static readonly D2D1InputTypeMemoryManager Instance = new();

    /// <inheritdoc/>
    public override Span<D2D1PixelShaderInputType> GetSpan()
    {
        return new Span<D2D1PixelShaderInputType>(Unsafe.AsPointer(in MemoryMarshal.GetReference(Data)), Data.Length);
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
