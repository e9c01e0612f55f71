using ComputeSharp.D2D1.Interop;
using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ComputeSharp.D2D1.Generated;

/// <inheritdoc cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader"/>
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
internal sealed unsafe partial class PixelShaderInputMemoryManager12 : MemoryManager<D2D1PixelShaderInputType>
{
    /// <summary>
    /// Gets the singleton <see cref="PixelShaderInputMemoryManager12"/> instance.
    /// </summary>
    public static readonly PixelShaderInputMemoryManager12 Instance = new();

    /// <inheritdoc/>
    public override Span<D2D1PixelShaderInputType> GetSpan()
    {
        return new(Unsafe.AsPointer(in MemoryMarshal.GetReference(Data)), Data.Length);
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
