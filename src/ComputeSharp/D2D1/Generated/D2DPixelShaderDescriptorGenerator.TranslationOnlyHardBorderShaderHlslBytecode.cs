using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp.D2D1.Interop;

namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// Input descriptions for a pixel shader.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class PixelShaderInputDescriptions6
{
    /// <summary>
    /// A reference to the list of input resources for the current effect.
    /// </summary>
    public static readonly D2D1InputDescription[] InputDescriptions = [new(0, D2D1Filter.MinMagMipPoint) { LevelOfDetailCount = 0 }];
}

/// <summary>
/// Provides memory over a set of pixel shader input types.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal sealed unsafe partial class PixelShaderInputMemoryManager18 : MemoryManager<D2D1PixelShaderInputType>
{
    /// <summary>
    /// The singleton <see cref="PixelShaderInputMemoryManager18"/> instance to use.
    /// </summary>
    public static readonly PixelShaderInputMemoryManager18 Instance = new();

    /// <inheritdoc cref="MemoryManager{T}.GetSpan"/>
    public override Span<D2D1PixelShaderInputType> GetSpan()
    {
        // Builds the span from a raw pointer to the start of Data; this requires Data's memory not
        // to move, since no pinning happens here.
        return new(Unsafe.AsPointer(in MemoryMarshal.GetReference(Data)), Data.Length);
    }

    /// <inheritdoc cref="MemoryManager{T}.Memory"/>
    public override Memory<D2D1PixelShaderInputType> Memory
    {
        // CreateMemory ties the returned Memory to this manager, so later span access comes back
        // through GetSpan.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => CreateMemory(Data.Length);
    }

    /// <inheritdoc cref="MemoryManager{T}.Unpin"/>
    public override void Unpin()
    {
    }

    /// <inheritdoc cref="MemoryManager{T}.Dispose(bool)"/>
    protected override void Dispose(bool disposing)
    {
    }
}
