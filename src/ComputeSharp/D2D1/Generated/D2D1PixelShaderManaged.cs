#pragma warning disable
namespace ComputeSharp.D2D1.Generated
{
    using global::System;
    using global::System.Buffers;
    using global::System.CodeDom.Compiler;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::ComputeSharp.D2D1.Interop;
    using global::ComputeSharp.Interop;
    using global::PaintDotNet.Direct2D1.Effects;
    using ScaleOnlyHardBorderShader = global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlyHardBorderShader;
    
    /// <summary>
    /// A generated helper to marshal the constant buffer for <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlyHardBorderShader"/>.
    /// </summary>
    /// <remarks>Do not use this type directly.</remarks>
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal static class ShaderBufferMarshaller4
    {
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.HardBorderNoRotationConstants borderConstants(this in ScaleOnlyHardBorderShader value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants baseConstants(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.HardBorderNoRotationConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants baseConstants(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Int4 inputRectLTRB(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float4 inputRectHardClampLTRB(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.ScaleOnlyConstants transformConstants(this in ScaleOnlyHardBorderShader value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float2 scale(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.ScaleOnlyConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants multisample4xConstants(this in ScaleOnlyHardBorderShader value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float2 invScaleUp(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float2 negHalfInvScaleUp(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float2 negScaleUp(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float2 oneMinusScaleUp(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float4 rampOffsets1(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float4 rampOffsets2(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float4 rampOffsets3(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        extern static ref global::ComputeSharp.Float4 rampOffsets4(this in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);

        /// <summary>
        /// Creates a new instance of the <see cref="BorderHardClampScaleMultisample4xRampConstants"/> type with the specified parameters.
        /// </summary>
        /// <param name="shader">The input <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlyHardBorderShader"/> instance to initialize the constant buffer with.</param>
        /// <param name="buffer">The resulting constant buffer with the captured state from <paramref name="shader"/>.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static void FromManaged(in ScaleOnlyHardBorderShader shader, out BorderHardClampScaleMultisample4xRampConstants buffer)
        {
            buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB = shader.borderConstants().baseConstants().baseConstants().inputRectLTRB();
            buffer.borderConstants_baseConstants_inputRectHardClampLTRB = shader.borderConstants().baseConstants().inputRectHardClampLTRB();
            buffer.transformConstants_scale = shader.transformConstants().scale();
            buffer.multisample4xConstants_invScaleUp = shader.multisample4xConstants().invScaleUp();
            buffer.multisample4xConstants_negHalfInvScaleUp = shader.multisample4xConstants().negHalfInvScaleUp();
            buffer.multisample4xConstants_negScaleUp = shader.multisample4xConstants().negScaleUp();
            buffer.multisample4xConstants_oneMinusScaleUp = shader.multisample4xConstants().oneMinusScaleUp();
            buffer.multisample4xConstants_rampOffsets1 = shader.multisample4xConstants().rampOffsets1();
            buffer.multisample4xConstants_rampOffsets2 = shader.multisample4xConstants().rampOffsets2();
            buffer.multisample4xConstants_rampOffsets3 = shader.multisample4xConstants().rampOffsets3();
            buffer.multisample4xConstants_rampOffsets4 = shader.multisample4xConstants().rampOffsets4();
        }
    
        /// <summary>
        /// Creates a new instance of the <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlyHardBorderShader"/> type with captured state from a given <see cref="BorderHardClampScaleMultisample4xRampConstants"/> instance.
        /// </summary>
        /// <param name="buffer">The constant buffer to get state from.</param>
        /// <returns>A <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlyHardBorderShader"/> instance with the state captured from <paramref name="buffer"/>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static ScaleOnlyHardBorderShader ToManaged(in BorderHardClampScaleMultisample4xRampConstants buffer)
        {
            Unsafe.SkipInit(out ScaleOnlyHardBorderShader shader);
    
            shader.borderConstants().baseConstants().baseConstants().inputRectLTRB() = buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB;
            shader.borderConstants().baseConstants().inputRectHardClampLTRB() = buffer.borderConstants_baseConstants_inputRectHardClampLTRB;
            shader.transformConstants().scale() = buffer.transformConstants_scale;
            shader.multisample4xConstants().invScaleUp() = buffer.multisample4xConstants_invScaleUp;
            shader.multisample4xConstants().negHalfInvScaleUp() = buffer.multisample4xConstants_negHalfInvScaleUp;
            shader.multisample4xConstants().negScaleUp() = buffer.multisample4xConstants_negScaleUp;
            shader.multisample4xConstants().oneMinusScaleUp() = buffer.multisample4xConstants_oneMinusScaleUp;
            shader.multisample4xConstants().rampOffsets1() = buffer.multisample4xConstants_rampOffsets1;
            shader.multisample4xConstants().rampOffsets2() = buffer.multisample4xConstants_rampOffsets2;
            shader.multisample4xConstants().rampOffsets3() = buffer.multisample4xConstants_rampOffsets3;
            shader.multisample4xConstants().rampOffsets4() = buffer.multisample4xConstants_rampOffsets4;
    
            return shader;
        }
    }
    
    /// <summary>
    /// A buffer type with the shader data for <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlyHardBorderShader"/>.
    /// </summary>
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal sealed unsafe partial class PixelShaderInputMemoryManager32 : MemoryManager<D2D1PixelShaderInputType>
    {
        /// <summary>
        /// The shared <see cref="PixelShaderInputMemoryManager32"/> instance.
        /// </summary>
        public static readonly PixelShaderInputMemoryManager32 Instance = new();
    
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
}
