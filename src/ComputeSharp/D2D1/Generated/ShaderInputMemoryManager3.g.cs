#pragma warning disable

namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// A <see cref="global::System.Buffers.MemoryManager{T}"/> for <see cref="global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType"/>.
/// </summary>
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
internal sealed unsafe partial class ShaderInputMemoryManager3 : global::System.Buffers.MemoryManager<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType>
{
    /// <summary>
    /// The singleton <see cref="ShaderInputMemoryManager3"/> instance.
    /// </summary>
    public static readonly ShaderInputMemoryManager3 Instance = new();

    /// <inheritdoc/>
    public override global::System.Span<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> GetSpan()
    {
        return new(global::System.Runtime.CompilerServices.Unsafe.AsPointer(in global::System.Runtime.InteropServices.MemoryMarshal.GetReference<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType>(Data)), Data.Length);
    }

    /// <inheritdoc/>
    /// <remarks>This property does not pin and should not be used for accessing data.</remarks>
    public override global::System.Memory<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> Memory
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get => this.CreateMemory(Data.Length);
    }

    /// <inheritdoc/>
    /// <remarks>This type doesn't support pinning, so this method has no effect and should not be called.</remarks>
    public override void Unpin()
    {
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
    }
}
