namespace ComputeSharp.D2D1.Generated
{
    /// <summary>
    /// Marshals <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader"/> values to and from <see cref="ScaleMultisample4xRampConstants"/> constant buffers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal static unsafe class ScaleOnlyShaderMarshaller3
    {
        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader"/> value and returns a reference to its <c>borderConstants</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "borderConstants")]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants borderConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants"/> value and returns a reference to its <c>baseConstants</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "baseConstants")]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants baseConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.SoftBorderConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants"/> value and returns a reference to its <c>inputRectLTRB</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "inputRectLTRB")]
        private static extern ref global::ComputeSharp.Int4 inputRectLTRB(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader"/> value and returns a reference to its <c>transformConstants</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "transformConstants")]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.ScaleOnlyConstants transformConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.ScaleOnlyConstants"/> value and returns a reference to its <c>scale</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "scale")]
        private static extern ref global::ComputeSharp.Float2 scale(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.ScaleOnlyConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader"/> value and returns a reference to its <c>multisample4xConstants</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "multisample4xConstants")]
        private static extern ref global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants multisample4xConstants(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants"/> value and returns a reference to its <c>invScaleUp</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "invScaleUp")]
        private static extern ref global::ComputeSharp.Float2 invScaleUp(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants"/> value and returns a reference to its <c>negHalfInvScaleUp</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "negHalfInvScaleUp")]
        private static extern ref global::ComputeSharp.Float2 negHalfInvScaleUp(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants"/> value and returns a reference to its <c>negScaleUp</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "negScaleUp")]
        private static extern ref global::ComputeSharp.Float2 negScaleUp(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants"/> value and returns a reference to its <c>oneMinusScaleUp</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "oneMinusScaleUp")]
        private static extern ref global::ComputeSharp.Float2 oneMinusScaleUp(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants"/> value and returns a reference to its <c>rampOffsets1</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "rampOffsets1")]
        private static extern ref global::ComputeSharp.Float4 rampOffsets1(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants"/> value and returns a reference to its <c>rampOffsets2</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "rampOffsets2")]
        private static extern ref global::ComputeSharp.Float4 rampOffsets2(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants"/> value and returns a reference to its <c>rampOffsets3</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "rampOffsets3")]
        private static extern ref global::ComputeSharp.Float4 rampOffsets3(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);

        /// <summary>
        /// Borrows a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants"/> value and returns a reference to its <c>rampOffsets4</c> field.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>The reference to the field.</returns>
        [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "rampOffsets4")]
        private static extern ref global::ComputeSharp.Float4 rampOffsets4(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.NearestNeighborUpLinearMultisample4xDownConstants value);

        /// <summary>
        /// Creates an <see cref="ScaleMultisample4xRampConstants"/> value from a given input reference.
        /// </summary>
        /// <param name="shader">The input shader value.</param>
        /// <param name="buffer">The resulting buffer.</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated code.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "Generated code.")]
        [global::System.Runtime.CompilerServices.SkipLocalsInit]
        public static void FromManaged(in global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader shader, out ScaleMultisample4xRampConstants buffer)
        {
            // Each field of the shader struct is copied into its own flat field of the buffer, so
            // the buffer has no nesting. The input rectangle sits three levels deep, in
            // borderConstants, then baseConstants, then inputRectLTRB, and is read through the
            // chained field accessors. Those accessors reach private fields by name, so renaming
            // any of these fields in the shader structs breaks this copy at run time rather than
            // at compile time.
            buffer.borderConstants_baseConstants_inputRectLTRB = ScaleOnlyShaderMarshaller3.inputRectLTRB(in ScaleOnlyShaderMarshaller3.baseConstants(in ScaleOnlyShaderMarshaller3.borderConstants(in shader)));
            // The scale factor is read from transformConstants and copied as is, with no clamping
            // or validation. A zero or negative scale therefore reaches the shader unchanged.
            buffer.transformConstants_scale = ScaleOnlyShaderMarshaller3.scale(in ScaleOnlyShaderMarshaller3.transformConstants(in shader));
            // The remaining eight values all come from multisample4xConstants. Each line calls the
            // accessor again instead of caching a local reference. Because the accessor returns a
            // reference into the borrowed shader value, every read sees the same struct and no
            // copy of it is made.
            buffer.multisample4xConstants_invScaleUp = ScaleOnlyShaderMarshaller3.invScaleUp(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in shader));
            // The value stored here is only the one already in the shader struct; this marshaller
            // does not recompute it from invScaleUp. By its name it should equal minus half of
            // invScaleUp, and keeping that relationship true is up to whoever fills the shader
            // struct.
            buffer.multisample4xConstants_negHalfInvScaleUp = ScaleOnlyShaderMarshaller3.negHalfInvScaleUp(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in shader));
            buffer.multisample4xConstants_negScaleUp = ScaleOnlyShaderMarshaller3.negScaleUp(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in shader));
            // This value is copied as stored, like the one above. Its name suggests one minus the
            // scale-up factor; for example, a scale-up of 0.25 would give 0.75. Nothing here
            // checks that the two values agree.
            buffer.multisample4xConstants_oneMinusScaleUp = ScaleOnlyShaderMarshaller3.oneMinusScaleUp(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in shader));
            // The four ramp offset vectors are copied in order from 1 to 4. The field each one
            // lands in is fixed by the buffer layout and not by the order of these statements, so
            // reordering these lines changes nothing. Renaming or swapping the buffer fields,
            // however, would change which values the shader reads.
            buffer.multisample4xConstants_rampOffsets1 = ScaleOnlyShaderMarshaller3.rampOffsets1(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in shader));
            buffer.multisample4xConstants_rampOffsets2 = ScaleOnlyShaderMarshaller3.rampOffsets2(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in shader));
            buffer.multisample4xConstants_rampOffsets3 = ScaleOnlyShaderMarshaller3.rampOffsets3(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in shader));
            buffer.multisample4xConstants_rampOffsets4 = ScaleOnlyShaderMarshaller3.rampOffsets4(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in shader));
        }

        /// <summary>
        /// Creates a <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader"/> value from a given <see cref="ScaleMultisample4xRampConstants"/> input buffer.
        /// </summary>
        /// <param name="buffer">The input buffer.</param>
        /// <returns>The resulting <see cref="global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader"/> value.</returns>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated code.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "Generated code.")]
        [global::System.Runtime.CompilerServices.SkipLocalsInit]
        public static global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader ToManaged(in ScaleMultisample4xRampConstants buffer)
        {
            // SkipInit leaves the result uninitialized instead of zeroing it. That is only sound
            // because every field written back below is meant to cover the whole struct. If a
            // field is added to the shader struct or any of its nested structs without a matching
            // assignment here, it will hold whatever garbage was on the stack.
            global::System.Runtime.CompilerServices.Unsafe.SkipInit(out global::PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearMultisample4xDownDrawTransform.ScaleOnlySoftBorderShader value);

            // The write goes through the same chained accessors used for reading. Since they
            // return references into value, the assignment updates the nested field in place, with
            // no intermediate copies of borderConstants or baseConstants.
            ScaleOnlyShaderMarshaller3.inputRectLTRB(in ScaleOnlyShaderMarshaller3.baseConstants(in ScaleOnlyShaderMarshaller3.borderConstants(in value))) = buffer.borderConstants_baseConstants_inputRectLTRB;
            ScaleOnlyShaderMarshaller3.scale(in ScaleOnlyShaderMarshaller3.transformConstants(in value)) = buffer.transformConstants_scale;
            // All eight multisample fields are written back one by one into value's
            // multisample4xConstants, which mirrors FromManaged. Every field read in FromManaged
            // must also be written here, or that part of the returned value stays uninitialized.
            ScaleOnlyShaderMarshaller3.invScaleUp(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in value)) = buffer.multisample4xConstants_invScaleUp;
            ScaleOnlyShaderMarshaller3.negHalfInvScaleUp(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in value)) = buffer.multisample4xConstants_negHalfInvScaleUp;
            ScaleOnlyShaderMarshaller3.negScaleUp(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in value)) = buffer.multisample4xConstants_negScaleUp;
            ScaleOnlyShaderMarshaller3.oneMinusScaleUp(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in value)) = buffer.multisample4xConstants_oneMinusScaleUp;
            ScaleOnlyShaderMarshaller3.rampOffsets1(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in value)) = buffer.multisample4xConstants_rampOffsets1;
            ScaleOnlyShaderMarshaller3.rampOffsets2(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in value)) = buffer.multisample4xConstants_rampOffsets2;
            ScaleOnlyShaderMarshaller3.rampOffsets3(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in value)) = buffer.multisample4xConstants_rampOffsets3;
            ScaleOnlyShaderMarshaller3.rampOffsets4(in ScaleOnlyShaderMarshaller3.multisample4xConstants(in value)) = buffer.multisample4xConstants_rampOffsets4;

            // The returned struct equals the one FromManaged started from only if every field goes
            // both ways. Otherwise a round trip does not reproduce the original shader value.
            return value;
        }
    }
}
