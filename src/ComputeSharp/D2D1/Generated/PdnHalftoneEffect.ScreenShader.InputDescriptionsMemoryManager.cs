using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ComputeSharp.D2D1.Interop;

#pragma warning disable
namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// A <see cref="MemoryManager{T}"/> type for the shader input types.
/// </summary>
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
internal sealed unsafe partial class PixelShaderInputMemoryManager3 : MemoryManager<D2D1PixelShaderInputType>
{
    /// <summary>
    /// The singleton <see cref="PixelShaderInputMemoryManager3"/> instance.
    /// </summary>
    public static readonly PixelShaderInputMemoryManager3 Instance = new();

    /// <inheritdoc/>
    public override Span<D2D1PixelShaderInputType> GetSpan()
    {
        return new(
            pointer: global::System.Runtime.CompilerServices.Unsafe.AsPointer(
                value: in global::System.Runtime.InteropServices.MemoryMarshal.GetReference(Data)),
            length: Data.Length);
    }

    /// <inheritdoc/>
    public override Memory<D2D1PixelShaderInputType> Memory
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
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

#pragma warning restore
