/*
 * Copies the constants of a scale-only soft-border shader to and from a flat constant buffer, and
 * back again. The shader keeps its values in nested structs, so each extern accessor reaches one
 * level by reference. Each buffer field's underscore-separated name spells the chain of accessors
 * that leads to its value. FromManaged reads six leaf values into the buffer, and ToManaged writes
 * the same six into a new shader value. The two methods must therefore list the same fields with
 * the same pairing.
 */
namespace ComputeSharp.D2D1.Generated
{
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

    /// <summary>
    /// The class is static and holds no state, and both conversions are hinted for inlining into
    /// their callers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal static class ShaderConstantsMarshaller2
    {
        /// <summary>
        /// The runtime binds each UnsafeAccessor method to the field named like the method, on the
        /// type of its first parameter. It returns a writable ref even though that parameter is
        /// passed by in. If a field is renamed, the call throws MissingFieldException at run time
        /// instead of failing the build.
        /// </summary>
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants borderConstants(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearDownDrawTransform.ScaleOnlySoftBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants baseConstants(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::ComputeSharp.Int4 inputRectLTRB(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants value);

        /// <summary>
        /// transformConstants and linearDownConstants hang directly off the shader, while
        /// inputRectLTRB sits two structs deep, under borderConstants and then baseConstants.
        /// </summary>
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.ScaleOnlyConstants transformConstants(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearDownDrawTransform.ScaleOnlySoftBorderShader value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::ComputeSharp.Float2 scale(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.ScaleOnlyConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants linearDownConstants(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearDownDrawTransform.ScaleOnlySoftBorderShader value);

        /// <summary>
        /// The four Float2 values under linearDownConstants are copied exactly as stored, and
        /// nothing here derives one from another.
        /// </summary>
        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::ComputeSharp.Float2 invScaleUp(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::ComputeSharp.Float2 negHalfInvScaleUp(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::ComputeSharp.Float2 scaleUpMinusOne(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

        [UnsafeAccessor(UnsafeAccessorKind.Field)]
        private extern static ref global::ComputeSharp.Float2 oneAndHalfMinusScaleUp(this in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static void FromManaged(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearDownDrawTransform.ScaleOnlySoftBorderShader shader, out BorderScaleLinearDownConstants buffer)
        {
            // Each accessor returns a ref into the struct passed to it. The chain therefore walks
            // shader.borderConstants.baseConstants.inputRectLTRB without copying either nested
            // struct.
            buffer.borderConstants_baseConstants_inputRectLTRB = inputRectLTRB(in baseConstants(in borderConstants(in shader)));
            buffer.transformConstants_scale = scale(in transformConstants(in shader));
            buffer.linearDownConstants_invScaleUp = invScaleUp(in linearDownConstants(in shader));
            // Calling linearDownConstants again for each value is cheap, because it only yields a
            // ref to the same nested struct.
            buffer.linearDownConstants_negHalfInvScaleUp = negHalfInvScaleUp(in linearDownConstants(in shader));
            buffer.linearDownConstants_scaleUpMinusOne = scaleUpMinusOne(in linearDownConstants(in shader));
            buffer.linearDownConstants_oneAndHalfMinusScaleUp = oneAndHalfMinusScaleUp(in linearDownConstants(in shader));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SkipLocalsInit]
        public static global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearDownDrawTransform.ScaleOnlySoftBorderShader ToManaged(in BorderScaleLinearDownConstants buffer)
        {
            // The shader local is left unzeroed, and the six assignments below are its only writes
            // before it is returned by value.
            Unsafe.SkipInit(out global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearDownDrawTransform.ScaleOnlySoftBorderShader shader);

            // Assigning through the returned refs writes straight into the nested fields of the
            // local shader, mirroring FromManaged field by field.
            inputRectLTRB(in baseConstants(in borderConstants(in shader))) = buffer.borderConstants_baseConstants_inputRectLTRB;
            scale(in transformConstants(in shader)) = buffer.transformConstants_scale;
            invScaleUp(in linearDownConstants(in shader)) = buffer.linearDownConstants_invScaleUp;
            negHalfInvScaleUp(in linearDownConstants(in shader)) = buffer.linearDownConstants_negHalfInvScaleUp;
            scaleUpMinusOne(in linearDownConstants(in shader)) = buffer.linearDownConstants_scaleUpMinusOne;
            oneAndHalfMinusScaleUp(in linearDownConstants(in shader)) = buffer.linearDownConstants_oneAndHalfMinusScaleUp;

            return shader;
        }
    }
}
