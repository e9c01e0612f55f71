using ComputeSharp.D2D1;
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
    internal sealed unsafe partial class ShaderInputMemoryManager : MemoryManager<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType>
    {
        public static readonly ShaderInputMemoryManager Instance = new();

        public override unsafe Span<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> GetSpan() => new(Unsafe.AsPointer(ref Unsafe.AsRef(in MemoryMarshal.GetReference(Data))), Data.Length);

        public override global::System.Memory<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> Memory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => CreateMemory(Data.Length);
        }

        public override void Unpin()
        {
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
