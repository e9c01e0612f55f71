using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp.D2D1.Interop;

namespace ComputeSharp.D2D1.Generated
{
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal sealed partial class InputTypeMemoryManager3 : MemoryManager<D2D1PixelShaderInputType>
    {
        /// <summary>
        /// The shared instance for this type.
        /// </summary>
        public static readonly InputTypeMemoryManager3 Instance = new InputTypeMemoryManager3();

        /// <inheritdoc/>
        public override unsafe Span<D2D1PixelShaderInputType> GetSpan()
        {
            return new Span<D2D1PixelShaderInputType>(Unsafe.AsPointer(ref MemoryMarshal.GetReference(Data)), Data.Length);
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
}
