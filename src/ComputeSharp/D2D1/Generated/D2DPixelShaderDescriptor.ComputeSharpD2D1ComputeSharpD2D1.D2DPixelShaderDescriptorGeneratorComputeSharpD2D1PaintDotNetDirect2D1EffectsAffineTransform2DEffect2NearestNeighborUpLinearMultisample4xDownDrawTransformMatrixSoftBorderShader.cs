namespace ComputeSharp.D2D1.Generated
{
    using System;
    using System.Buffers;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using ComputeSharp.D2D1.Interop;

    /// <summary>
    /// A custom <see cref="MemoryManager{T}"/> instance pointing to a specific <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.
    /// </summary>
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal sealed unsafe partial class PixelShaderInputMemoryManager38 : MemoryManager<D2D1PixelShaderInputType>
    {
        /// <summary>
        /// Gets the singleton <see cref="MemoryManager{T}"/> instance to use to wrap the input shader.
        /// </summary>
        public static readonly PixelShaderInputMemoryManager38 Instance = new();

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
            // No-op, as we won't ever need to pin the wrapped data
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // No action is ever required here, as we're not renting any memory from the pool
        }
    }

    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal static class ShaderFieldAccessors
    {
        /// <summary>
        /// Reads a <see cref="MatrixLinearDownMultisample4xConstants"/> value from an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> one.
        /// </summary>
        /// <param name="shader">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.</param>
        /// <param name="buffer">The resulting <see cref="MatrixLinearDownMultisample4xConstants"/> value.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static void FromManaged(in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader shader, out MatrixLinearDownMultisample4xConstants buffer)
        {
            buffer.borderConstants_baseConstants_inputRectLTRB = GetInputRectLTRB(in GetBaseConstants(in GetBorderConstants(in shader)));
            buffer.transformConstants_matrixRow1 = GetMatrixRow1(in GetTransformConstants(in shader));
            buffer.transformConstants_matrixRow2 = GetMatrixRow2(in GetTransformConstants(in shader));
            buffer.transformConstants_matrixRow3 = GetMatrixRow3(in GetTransformConstants(in shader));
            buffer.linearDownConstants_invScaleUp = GetInvScaleUp(in GetLinearDownConstants(in shader));
            buffer.linearDownConstants_negHalfInvScaleUp = GetNegHalfInvScaleUp(in GetLinearDownConstants(in shader));
            buffer.linearDownConstants_scaleUpMinusOne = GetScaleUpMinusOne(in GetLinearDownConstants(in shader));
            buffer.linearDownConstants_oneAndHalfMinusScaleUp = GetOneAndHalfMinusScaleUp(in GetLinearDownConstants(in shader));
            buffer.multisample4xConstants_unitOffset = GetUnitOffset(in GetMultisample4xConstants(in shader));
        }

        /// <summary>
        /// Reads a <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value from an input <see cref="MatrixLinearDownMultisample4xConstants"/> one.
        /// </summary>
        /// <param name="buffer">The input <see cref="MatrixLinearDownMultisample4xConstants"/> value.</param>
        /// <returns>The resulting <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader ToManaged(in MatrixLinearDownMultisample4xConstants buffer)
        {
            System.Runtime.CompilerServices.Unsafe.SkipInit(out PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader shader);

            GetInputRectLTRB(in GetBaseConstants(in GetBorderConstants(in shader))) = buffer.borderConstants_baseConstants_inputRectLTRB;
            GetMatrixRow1(in GetTransformConstants(in shader)) = buffer.transformConstants_matrixRow1;
            GetMatrixRow2(in GetTransformConstants(in shader)) = buffer.transformConstants_matrixRow2;
            GetMatrixRow3(in GetTransformConstants(in shader)) = buffer.transformConstants_matrixRow3;
            GetInvScaleUp(in GetLinearDownConstants(in shader)) = buffer.linearDownConstants_invScaleUp;
            GetNegHalfInvScaleUp(in GetLinearDownConstants(in shader)) = buffer.linearDownConstants_negHalfInvScaleUp;
            GetScaleUpMinusOne(in GetLinearDownConstants(in shader)) = buffer.linearDownConstants_scaleUpMinusOne;
            GetOneAndHalfMinusScaleUp(in GetLinearDownConstants(in shader)) = buffer.linearDownConstants_oneAndHalfMinusScaleUp;
            GetUnitOffset(in GetMultisample4xConstants(in shader)) = buffer.multisample4xConstants_unitOffset;

            return shader;
        }

        /// <summary>
        /// Returns the value of the <c>borderConstants</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.</param>
        /// <returns>The reference to the <c>borderConstants</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "borderConstants")]
        private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants GetBorderConstants(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader value);

        /// <summary>
        /// Returns the value of the <c>baseConstants</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants"/> value.</param>
        /// <returns>The reference to the <c>baseConstants</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "baseConstants")]
        private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants GetBaseConstants(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants value);

        /// <summary>
        /// Returns the value of the <c>inputRectLTRB</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants"/> value.</param>
        /// <returns>The reference to the <c>inputRectLTRB</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "inputRectLTRB")]
        private static extern ref ComputeSharp.Int4 GetInputRectLTRB(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants value);

        /// <summary>
        /// Returns the value of the <c>transformConstants</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.</param>
        /// <returns>The reference to the <c>transformConstants</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "transformConstants")]
        private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants GetTransformConstants(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader value);

        /// <summary>
        /// Returns the value of the <c>matrixRow1</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants"/> value.</param>
        /// <returns>The reference to the <c>matrixRow1</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "matrixRow1")]
        private static extern ref ComputeSharp.Float2 GetMatrixRow1(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants value);

        /// <summary>
        /// Returns the value of the <c>matrixRow2</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants"/> value.</param>
        /// <returns>The reference to the <c>matrixRow2</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "matrixRow2")]
        private static extern ref ComputeSharp.Float2 GetMatrixRow2(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants value);

        /// <summary>
        /// Returns the value of the <c>matrixRow3</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants"/> value.</param>
        /// <returns>The reference to the <c>matrixRow3</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "matrixRow3")]
        private static extern ref ComputeSharp.Float2 GetMatrixRow3(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.MatrixConstants value);

        /// <summary>
        /// Returns the value of the <c>linearDownConstants</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.</param>
        /// <returns>The reference to the <c>linearDownConstants</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "linearDownConstants")]
        private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants GetLinearDownConstants(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader value);

        /// <summary>
        /// Returns the value of the <c>invScaleUp</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants"/> value.</param>
        /// <returns>The reference to the <c>invScaleUp</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "invScaleUp")]
        private static extern ref ComputeSharp.Float2 GetInvScaleUp(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

        /// <summary>
        /// Returns the value of the <c>negHalfInvScaleUp</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants"/> value.</param>
        /// <returns>The reference to the <c>negHalfInvScaleUp</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "negHalfInvScaleUp")]
        private static extern ref ComputeSharp.Float2 GetNegHalfInvScaleUp(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

        /// <summary>
        /// Returns the value of the <c>scaleUpMinusOne</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants"/> value.</param>
        /// <returns>The reference to the <c>scaleUpMinusOne</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "scaleUpMinusOne")]
        private static extern ref ComputeSharp.Float2 GetScaleUpMinusOne(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

        /// <summary>
        /// Returns the value of the <c>oneAndHalfMinusScaleUp</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants"/> value.</param>
        /// <returns>The reference to the <c>oneAndHalfMinusScaleUp</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "oneAndHalfMinusScaleUp")]
        private static extern ref ComputeSharp.Float2 GetOneAndHalfMinusScaleUp(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

        /// <summary>
        /// Returns the value of the <c>multisample4xConstants</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader"/> value.</param>
        /// <returns>The reference to the <c>multisample4xConstants</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "multisample4xConstants")]
        private static extern ref PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants GetMultisample4xConstants(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.MatrixSoftBorderShader value);

        /// <summary>
        /// Returns the value of the <c>unitOffset</c> field in an input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants"/> value.
        /// </summary>
        /// <param name="value">The input <see cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants"/> value.</param>
        /// <returns>The reference to the <c>unitOffset</c> field in <paramref name="value"/>.</returns>
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "unitOffset")]
        private static extern ref ComputeSharp.Float2 GetUnitOffset(
            in PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample4xConstants value);
    }
}
