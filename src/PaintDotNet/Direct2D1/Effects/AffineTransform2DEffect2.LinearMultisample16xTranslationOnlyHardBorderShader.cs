/*
 * Defines a 16x multisample pixel shader that reads one complex input with point filtering. It
 * maps each output pixel's scene position through translation-only transform constants and reads
 * the input at that point and at sixteen positions derived from it, all through hard-border
 * constants. It then hands all seventeen reads to Multisample16xConstants.CombineSamples.
 * CreateEffect lets native code create the effect for this shader. A field-only part of
 * ScaleOnlySoftBorderShader sits beside it.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

// LinearMultisample16xDrawTransform's translation-only hard-border shader and the fields of its scale-only
// soft-border shader. AffineTransform2DEffect2.gen.cs held both, but its scale-only soft-border part is of
// another generation (a primary constructor over a soft-border mask) that clashes with the constructor of
// AffineTransform2DEffect2.LinearMultisample16xDrawTransform.2.cs, so it is left out and its translation-only
// shader is carried here as it stands there.
internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class LinearMultisample16xDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct TranslationOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invOffset)
            : ID2D1PixelShader
        {
            /// <summary>
            /// The three fields are set from the primary constructor's parameters when the struct
            /// is made. Execute only reads them, so changing the rectangle or offset means building
            /// a new shader value.
            /// </summary>
            private readonly HardBorderNoRotationConstants borderConstants =
                new(inputRect);

            /// <summary>
            /// Only the inverse offset feeds the transform. No scale or matrix is involved, unlike
            /// the ScaleTranslationOnly and Matrix shaders, which take invScale or
            /// invTransformMatrix.
            /// </summary>
            private readonly TranslationOnlyConstants transformConstants =
                new(invOffset);

            /// <summary>
            /// Msaa16xUnitOffsets go in as they stand. The other multisample shaders instead pass
            /// GetMsaa16xOffsets of their inverse scale or matrix.
            /// </summary>
            private readonly Multisample16xConstants multisample16xConstants =
                new(Msaa16xUnitOffsets);

            /// <summary>
            /// Runs once per output pixel in a fixed order: scene position, sample position,
            /// sixteen offset positions, seventeen input reads, one combined colour.
            /// </summary>
            public Float4 Execute()
            {
                // Calculate the scene position
                Float2 scenePos = D2D.GetScenePosition().XY;

                // Transform the scene position into a sample position
                Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                // Do the multisample sample position arithmetic
                Float2 samplePos1 = this.multisample16xConstants.GetSamplePos1(samplePos);
                // Every one of the sixteen positions comes from the same samplePos, so they move
                // together with the translation.
                Float2 samplePos2 = this.multisample16xConstants.GetSamplePos2(samplePos);
                Float2 samplePos3 = this.multisample16xConstants.GetSamplePos3(samplePos);
                Float2 samplePos4 = this.multisample16xConstants.GetSamplePos4(samplePos);
                Float2 samplePos5 = this.multisample16xConstants.GetSamplePos5(samplePos);
                Float2 samplePos6 = this.multisample16xConstants.GetSamplePos6(samplePos);
                Float2 samplePos7 = this.multisample16xConstants.GetSamplePos7(samplePos);
                Float2 samplePos8 = this.multisample16xConstants.GetSamplePos8(samplePos);
                Float2 samplePos9 = this.multisample16xConstants.GetSamplePos9(samplePos);
                Float2 samplePos10 = this.multisample16xConstants.GetSamplePos10(samplePos);
                Float2 samplePos11 = this.multisample16xConstants.GetSamplePos11(samplePos);
                Float2 samplePos12 = this.multisample16xConstants.GetSamplePos12(samplePos);
                Float2 samplePos13 = this.multisample16xConstants.GetSamplePos13(samplePos);
                Float2 samplePos14 = this.multisample16xConstants.GetSamplePos14(samplePos);
                Float2 samplePos15 = this.multisample16xConstants.GetSamplePos15(samplePos);
                Float2 samplePos16 = this.multisample16xConstants.GetSamplePos16(samplePos);

                // Sample the input at each position
                Float4 linearSample = this.borderConstants.GetSample(samplePos);
                // The centre read, linearSample, is taken besides the sixteen offset reads. Every
                // read goes through borderConstants, so its hard-border handling applies to each
                // position alike.
                Float4 sample1 = this.borderConstants.GetSample(samplePos1);
                Float4 sample2 = this.borderConstants.GetSample(samplePos2);
                Float4 sample3 = this.borderConstants.GetSample(samplePos3);
                Float4 sample4 = this.borderConstants.GetSample(samplePos4);
                Float4 sample5 = this.borderConstants.GetSample(samplePos5);
                Float4 sample6 = this.borderConstants.GetSample(samplePos6);
                Float4 sample7 = this.borderConstants.GetSample(samplePos7);
                Float4 sample8 = this.borderConstants.GetSample(samplePos8);
                Float4 sample9 = this.borderConstants.GetSample(samplePos9);
                Float4 sample10 = this.borderConstants.GetSample(samplePos10);
                Float4 sample11 = this.borderConstants.GetSample(samplePos11);
                Float4 sample12 = this.borderConstants.GetSample(samplePos12);
                Float4 sample13 = this.borderConstants.GetSample(samplePos13);
                Float4 sample14 = this.borderConstants.GetSample(samplePos14);
                Float4 sample15 = this.borderConstants.GetSample(samplePos15);
                Float4 sample16 = this.borderConstants.GetSample(samplePos16);

                // The centre read goes first, then samples 1 to 16 in order. Reordering these
                // arguments changes which read each slot of CombineSamples receives.
                return this.multisample16xConstants.CombineSamples(
                    linearSample,
                    sample1, sample2, sample3, sample4,
                    sample5, sample6, sample7, sample8,
                    sample9, sample10, sample11, sample12,
                    sample13, sample14, sample15, sample16);
            }

            /// <summary>
            /// UnmanagedCallersOnly with stdcall makes this callable only through a native function
            /// pointer, not from managed code.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // Creates the effect for this shader type and returns the helper's int result
                // unchanged.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<TranslationOnlyHardBorderShader>(effectImpl);
            }
        }

        internal readonly partial struct ScaleOnlySoftBorderShader
        {
            /// <summary>
            /// Same three-part layout as the translation-only shader, but with soft-border
            /// constants in place of the hard-border ones.
            /// </summary>
            private readonly SoftBorderConstants borderConstants;
            /// <summary>
            /// The transform constants here are scale-only, so they carry no offset.
            /// </summary>
            private readonly ScaleOnlyConstants transformConstants;
            private readonly Multisample16xConstants multisample16xConstants;
        }
    }
}
