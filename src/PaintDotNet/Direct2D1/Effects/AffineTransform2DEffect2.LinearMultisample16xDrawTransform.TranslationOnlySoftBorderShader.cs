/*
 * Picks the pixel shader for this draw transform and defines a translation-only shader that
 * renders a pure offset with a soft border and 16x multisampling. OnCreateMatrixShader chooses
 * between the soft-border and hard-border matrix shaders and wraps the chosen one in a descriptor.
 * For each output pixel, TranslationOnlySoftBorderShader maps the scene position back to a source
 * position using constants built once from inputRect and invOffset. It then reads sixteen offset
 * samples plus one at that position and blends them into the pixel. CreateEffect is the native
 * entry point used to create the effect for this shader.
 */
#pragma warning disable IDE0007 // Use implicit type

using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
{
    internal sealed partial class LinearMultisample16xDrawTransform
        : BaseDrawTransform
    {
        /// <summary>
        /// Returns a descriptor for a general matrix shader; the softBorder flag alone decides
        /// which shader type is built from the rectangle and matrix.
        /// </summary>
        protected override ShaderDescriptor OnCreateMatrixShader(
            RectInt32 inputRect,
            Matrix3x2Double transformMatrix,
            bool softBorder)
        {
            // In the soft-border case, sampling goes through SoftBorderConstants, as in the
            // translation-only shader below; the hard-border shader is the alternative.
            if (softBorder)
            {
                var shader = new MatrixSoftBorderShader(
                    inputRect,
                    transformMatrix);

                // The shader struct is passed by in reference, so GetPixelShaderDescriptor reads
                // it without taking a copy at the call.
                return this.GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new MatrixHardBorderShader(
                    InputRect,
                    transformMatrix);

                return this.GetPixelShaderDescriptor(in shader);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct TranslationOnlySoftBorderShader(RectInt32 inputRect, Vector2Double invOffset)
            : ID2D1PixelShader
        {
            /// <summary>
            /// These constants are computed once, when the struct is constructed on the CPU;
            /// Execute only reads them for every pixel.
            /// </summary>
            private readonly SoftBorderConstants borderConstants = new(inputRect);
            private readonly TranslationOnlyConstants transformConstants = new(invOffset);
            /// <summary>
            /// The sixteen unit offsets come from Msaa16xUnitOffsets, which is defined elsewhere in
            /// the enclosing class.
            /// </summary>
            private readonly Multisample16xConstants multisample16xConstants = new(Msaa16xUnitOffsets);

            public Float4 Execute()
            {
                // GetScenePosition is usable only because the struct carries
                // D2DRequiresScenePosition; only XY is needed for a 2D lookup.
                Float2 scenePosition = D2D.GetScenePosition().XY;
                // The output position is mapped back into source space through the inverse offset,
                // so each pixel samples where its content came from.
                Float2 samplePosition = this.transformConstants.TransformSceneToSamplePosition(scenePosition);

                // Sixteen sample points are placed around the mapped position; each helper derives
                // one point from samplePosition.
                Float2 pos1 = this.multisample16xConstants.GetSamplePos1(samplePosition);
                Float2 pos2 = this.multisample16xConstants.GetSamplePos2(samplePosition);
                Float2 pos3 = this.multisample16xConstants.GetSamplePos3(samplePosition);
                Float2 pos4 = this.multisample16xConstants.GetSamplePos4(samplePosition);
                Float2 pos5 = this.multisample16xConstants.GetSamplePos5(samplePosition);
                Float2 pos6 = this.multisample16xConstants.GetSamplePos6(samplePosition);
                Float2 pos7 = this.multisample16xConstants.GetSamplePos7(samplePosition);
                Float2 pos8 = this.multisample16xConstants.GetSamplePos8(samplePosition);
                Float2 pos9 = this.multisample16xConstants.GetSamplePos9(samplePosition);
                Float2 pos10 = this.multisample16xConstants.GetSamplePos10(samplePosition);
                Float2 pos11 = this.multisample16xConstants.GetSamplePos11(samplePosition);
                Float2 pos12 = this.multisample16xConstants.GetSamplePos12(samplePosition);
                Float2 pos13 = this.multisample16xConstants.GetSamplePos13(samplePosition);
                Float2 pos14 = this.multisample16xConstants.GetSamplePos14(samplePosition);
                Float2 pos15 = this.multisample16xConstants.GetSamplePos15(samplePosition);
                Float2 pos16 = this.multisample16xConstants.GetSamplePos16(samplePosition);

                // The centre sample and all sixteen offset samples go through borderConstants, so
                // every sample near or past inputRect follows the same soft-border rule;
                // D2DInputComplex(0) allows reads at arbitrary positions like these.
                Float4 linearSample = this.borderConstants.GetSample(samplePosition);
                Float4 sample1 = this.borderConstants.GetSample(pos1);
                Float4 sample2 = this.borderConstants.GetSample(pos2);
                Float4 sample3 = this.borderConstants.GetSample(pos3);
                Float4 sample4 = this.borderConstants.GetSample(pos4);
                Float4 sample5 = this.borderConstants.GetSample(pos5);
                Float4 sample6 = this.borderConstants.GetSample(pos6);
                Float4 sample7 = this.borderConstants.GetSample(pos7);
                Float4 sample8 = this.borderConstants.GetSample(pos8);
                Float4 sample9 = this.borderConstants.GetSample(pos9);
                Float4 sample10 = this.borderConstants.GetSample(pos10);
                Float4 sample11 = this.borderConstants.GetSample(pos11);
                Float4 sample12 = this.borderConstants.GetSample(pos12);
                Float4 sample13 = this.borderConstants.GetSample(pos13);
                Float4 sample14 = this.borderConstants.GetSample(pos14);
                Float4 sample15 = this.borderConstants.GetSample(pos15);
                Float4 sample16 = this.borderConstants.GetSample(pos16);

                // The centre sample and the sixteen offset samples are merged into the final pixel
                // colour.
                return this.multisample16xConstants.CombineSamples(
                    linearSample,
                    sample1,
                    sample2,
                    sample3,
                    sample4,
                    sample5,
                    sample6,
                    sample7,
                    sample8,
                    sample9,
                    sample10,
                    sample11,
                    sample12,
                    sample13,
                    sample14,
                    sample15,
                    sample16);
            }

            /// <summary>
            /// UnmanagedCallersOnly with stdcall lets native Direct2D call this method through a
            /// function pointer when it creates the effect.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // Effect creation is delegated to the library helper, which is specialised for
                // this shader type.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<TranslationOnlySoftBorderShader>(effectImpl);
            }
        }
    }
}
