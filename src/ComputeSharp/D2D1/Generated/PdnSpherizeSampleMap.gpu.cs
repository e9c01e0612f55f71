using ComputeSharp;
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ComputeSharp.D2D1.Generated
{
    /// <summary>
    /// Copies <see cref="PaintDotNet.Effects.Gpu.PdnSpherizeSampleMap.SampleMapShader"/> to and from its constant buffer.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal static class PdnSpherizeSampleMapShaderMarshaller
    {
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref float amountFraction(this in PaintDotNet.Effects.Gpu.PdnSpherizeSampleMap.SampleMapShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref Float2 center(this in PaintDotNet.Effects.Gpu.PdnSpherizeSampleMap.SampleMapShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref float radius(this in PaintDotNet.Effects.Gpu.PdnSpherizeSampleMap.SampleMapShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private static extern ref float invRadius(this in PaintDotNet.Effects.Gpu.PdnSpherizeSampleMap.SampleMapShader value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static void FromManaged(in global::PaintDotNet.Effects.Gpu.PdnSpherizeSampleMap.SampleMapShader shader, out PdnSpherizeShaderBuffer buffer)
        {
            buffer.amountFraction = global::ComputeSharp.D2D1.Generated.PdnSpherizeSampleMapShaderMarshaller.amountFraction(shader);
            buffer.center = global::ComputeSharp.D2D1.Generated.PdnSpherizeSampleMapShaderMarshaller.center(shader);
            buffer.radius = global::ComputeSharp.D2D1.Generated.PdnSpherizeSampleMapShaderMarshaller.radius(shader);
            buffer.invRadius = global::ComputeSharp.D2D1.Generated.PdnSpherizeSampleMapShaderMarshaller.invRadius(shader);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static global::PaintDotNet.Effects.Gpu.PdnSpherizeSampleMap.SampleMapShader ToManaged(in PdnSpherizeShaderBuffer buffer)
        {
            global::PaintDotNet.Effects.Gpu.PdnSpherizeSampleMap.SampleMapShader __result;
            Unsafe.SkipInit(out __result);
            global::ComputeSharp.D2D1.Generated.PdnSpherizeSampleMapShaderMarshaller.amountFraction(__result) = buffer.amountFraction;
            global::ComputeSharp.D2D1.Generated.PdnSpherizeSampleMapShaderMarshaller.center(__result) = buffer.center;
            global::ComputeSharp.D2D1.Generated.PdnSpherizeSampleMapShaderMarshaller.radius(__result) = buffer.radius;
            global::ComputeSharp.D2D1.Generated.PdnSpherizeSampleMapShaderMarshaller.invRadius(__result) = buffer.invRadius;

            return __result;
        }
    }

    /// <summary>
    /// A type containing the D2D input descriptions for the target shader.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal static class PdnSpherizeInputDescriptions
    {
        /// <summary>
        /// The input descriptions for the D2D1 pixel shader.
        /// </summary>
        public static readonly global::ComputeSharp.D2D1.Interop.D2D1InputDescription[] InputDescriptions = [
            new global::ComputeSharp.D2D1.Interop.D2D1InputDescription(0, global::ComputeSharp.D2D1.D2D1Filter.MinMagMipPoint)
            {
                LevelOfDetailCount = 0
            }];
    }

    /// <summary>
    /// A type acting as a <see cref="MemoryManager{T}"/> type wrapping the shader input type data.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed unsafe partial class PixelShaderInputMemoryManager2 : MemoryManager<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType>
    {
        /// <summary>
        /// The singleton <see cref="PixelShaderInputMemoryManager2"/> instance.
        /// </summary>
        public static readonly PixelShaderInputMemoryManager2 Instance = new();

        /// <inheritdoc/>
        public override Span<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> GetSpan()
        {
            ref global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType r0 = ref MemoryMarshal.GetReference(Data);
            void* pointer = Unsafe.AsPointer(ref r0);

            return new(pointer, Data.Length);
        }

        /// <inheritdoc/>
        public override Memory<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> Memory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => CreateMemory(Data.Length);
        }

        /// <inheritdoc/>
        public override void Unpin()
        {
            // No operation
        }

        /// <inheritdoc/>
        protected    override void Dispose(bool disposing)
        {
            // No operation
        }
    }
}
