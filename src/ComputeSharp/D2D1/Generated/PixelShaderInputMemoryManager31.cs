/*
 * Exposes the pixel shader input entries held in Data as Memory through one shared Instance, so
 * callers can pass them wherever Memory or Span is expected. GetSpan points directly at Data, and
 * Memory is built over this same manager, so both views read the same entries. Unpin and Dispose
 * do nothing.
 */
namespace ComputeSharp.D2D1.Generated
{
    /// <summary>
    /// A <see cref="global::System.Buffers.MemoryManager{T}"/> over a static D2D1 pixel shader input buffer.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed partial class PixelShaderInputMemoryManager31 : global::System.Buffers.MemoryManager<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType>
    {
        /// <summary>
        /// The shared <see cref="PixelShaderInputMemoryManager31"/> instance.
        /// </summary>
        public static readonly PixelShaderInputMemoryManager31 Instance = new();

        /// <inheritdoc/>
        public override unsafe global::System.Span<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> GetSpan()
        {
            // Takes the address of Data's first element and pairs it with Data.Length to build the
            // span over the whole buffer.
            return new(global::System.Runtime.CompilerServices.Unsafe.AsPointer(ref global::System.Runtime.InteropServices.MemoryMarshal.GetReference(Data)), Data.Length);
        }

        /// <inheritdoc/>
        public override global::System.Memory<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> Memory
        {
            // CreateMemory(Data.Length) returns a Memory covering every entry, and reading its
            // Span calls back into GetSpan.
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
}
