using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using ComputeSharp.D2D1.Interop;
using System.CodeDom.Compiler;

#nullable enable

namespace ComputeSharp.D2D1.Generated
{
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal sealed unsafe partial class PixelShaderInputMemoryManager16 : MemoryManager<D2D1PixelShaderInputType>
    {
        /// <summary>
        /// A singleton <see cref="MemoryManager{T}"/> instance.
        /// </summary>
        public static readonly PixelShaderInputMemoryManager16 Instance = new();

        /// <inheritdoc cref="MemoryManager{T}.GetSpan"/>
        public override Span<D2D1PixelShaderInputType> GetSpan()
        {
            return new Span<D2D1PixelShaderInputType>(Unsafe.AsPointer(ref MemoryMarshal.GetReference(Data)), Data.Length);
        }

        /// <inheritdoc cref="MemoryManager{T}.Memory"/>
        public override Memory<D2D1PixelShaderInputType> Memory
        {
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
}
