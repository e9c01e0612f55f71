using ComputeSharp.D2D1.Interop;
using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ComputeSharp.D2D1.Generated
{
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal sealed unsafe partial class PixelShaderInputMemoryManager11 : MemoryManager<D2D1PixelShaderInputType>
    {
        /// <inheritdoc/>
        public override Span<D2D1PixelShaderInputType> GetSpan()
        {
            return new(Unsafe.AsPointer(ref MemoryMarshal.GetReference(PixelShaderInputMemoryManager11.Data)), PixelShaderInputMemoryManager11.Data.Length);
        }

        /// <inheritdoc/>
        public override Memory<D2D1PixelShaderInputType> Memory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => CreateMemory(PixelShaderInputMemoryManager11.Data.Length);
        }

        /// <summary>
        /// The singleton <see cref="MemoryManager{T}"/> instance.
        /// </summary>
        public static readonly PixelShaderInputMemoryManager11 Instance = new();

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
