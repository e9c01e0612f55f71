/*
 * Presents the Data sequence of pixel shader input types as Memory<D2D1PixelShaderInputType>
 * through one shared Instance, without copying the elements.
 */
namespace ComputeSharp.D2D1.Generated
{
    using global::System;
    using global::ComputeSharp;
    using global::ComputeSharp.D2D1;
    using global::ComputeSharp.D2D1.Descriptors;
    using global::ComputeSharp.D2D1.Descriptors.Attributes;
    using global::ComputeSharp.D2D1.Extensions;
    using global::ComputeSharp.D2D1.Interop;
    using global::ComputeSharp.D2D1.Shaders.Buffers;
    using global::ComputeSharp.D2D1.Shaders.Dispatch;
    using global::ComputeSharp.D2D1.Shaders.Loaders;
    using global::ComputeSharp.D2D1.Shaders.Translation;
    using global::System.Buffers;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Text;

    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed partial class PixelShaderInputMemoryManager26 : MemoryManager<D2D1PixelShaderInputType>
    {
        public static readonly PixelShaderInputMemoryManager26 Instance = new();

        public unsafe override Span<D2D1PixelShaderInputType> GetSpan()
        {
            // The span is built from a raw pointer to Data's first element, with Data's length,
            // and nothing is pinned here.
            return new Span<D2D1PixelShaderInputType>(Unsafe.AsPointer(in MemoryMarshal.GetReference(Data)), Data.Length);
        }

        public override Memory<D2D1PixelShaderInputType> Memory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => CreateMemory(Data.Length);
        }

        /// <summary>
        /// Unpin and Dispose do nothing, since this manager pins nothing and holds no fields that
        /// need releasing.
        /// </summary>
        public override void Unpin()
        {
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
