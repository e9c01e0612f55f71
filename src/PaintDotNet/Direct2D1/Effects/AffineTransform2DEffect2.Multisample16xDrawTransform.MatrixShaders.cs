/*
 * Two Direct2D pixel shaders that map each output pixel back through an inverse affine matrix into
 * input space and antialias it by averaging-style combination of sixteen nearby input samples.
 * Both run the same pipeline: read the scene position, transform it into input sample space with
 * the matrix constants, ask the multisample constants for sixteen positions around that point,
 * fetch each through the border constants, then pass all sixteen to CombineSamples. They differ
 * only in the border constants that decide what a fetch returns near or past the input's edges.
 * The hard-border shader builds all three constant blocks from an input rectangle and an inverse
 * matrix, and the soft-border shader exposes a native factory entry point for registering it with
 * Direct2D.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    // This is a replacement of Direct2D1 AffineTransform2DEffect
    internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
    {
        #region Multisample16x
        internal sealed partial class Multisample16xDrawTransform
            : BaseDrawTransform
        {
            // Perform NxN multisampling, where N = 4
            internal readonly partial struct MatrixSoftBorderShader
                : ID2D1PixelShader
            {
                public readonly Float4 Execute()
                {
                    // GetScenePosition returns a four-component value, and only its XY pair is the
                    // output pixel's position, so the rest is dropped.
                    var scenePos = D2D.GetScenePosition().XY;
                    // Maps the output pixel into the input's coordinate space. The matrix is the
                    // inverse transform, so the shader pulls from the input instead of pushing
                    // input pixels forward.
                    var samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                    // All sixteen positions are derived from the one transformed point using the
                    // offsets stored in multisample16xConstants. They are computed before any
                    // fetch, so each sample shares the same center.
                    var samplePos1 = this.multisample16xConstants.GetSamplePos1(samplePos);
                    var samplePos2 = this.multisample16xConstants.GetSamplePos2(samplePos);
                    var samplePos3 = this.multisample16xConstants.GetSamplePos3(samplePos);
                    var samplePos4 = this.multisample16xConstants.GetSamplePos4(samplePos);
                    var samplePos5 = this.multisample16xConstants.GetSamplePos5(samplePos);
                    var samplePos6 = this.multisample16xConstants.GetSamplePos6(samplePos);
                    var samplePos7 = this.multisample16xConstants.GetSamplePos7(samplePos);
                    var samplePos8 = this.multisample16xConstants.GetSamplePos8(samplePos);
                    var samplePos9 = this.multisample16xConstants.GetSamplePos9(samplePos);
                    var samplePos10 = this.multisample16xConstants.GetSamplePos10(samplePos);
                    var samplePos11 = this.multisample16xConstants.GetSamplePos11(samplePos);
                    var samplePos12 = this.multisample16xConstants.GetSamplePos12(samplePos);
                    var samplePos13 = this.multisample16xConstants.GetSamplePos13(samplePos);
                    var samplePos14 = this.multisample16xConstants.GetSamplePos14(samplePos);
                    var samplePos15 = this.multisample16xConstants.GetSamplePos15(samplePos);
                    var samplePos16 = this.multisample16xConstants.GetSamplePos16(samplePos);

                    // Each position is fetched through the border constants, which govern what
                    // comes back for positions near or beyond the input's edges.
                    var sample1 = this.borderConstants.GetSample(samplePos1);
                    var sample2 = this.borderConstants.GetSample(samplePos2);
                    var sample3 = this.borderConstants.GetSample(samplePos3);
                    var sample4 = this.borderConstants.GetSample(samplePos4);
                    var sample5 = this.borderConstants.GetSample(samplePos5);
                    var sample6 = this.borderConstants.GetSample(samplePos6);
                    var sample7 = this.borderConstants.GetSample(samplePos7);
                    var sample8 = this.borderConstants.GetSample(samplePos8);
                    var sample9 = this.borderConstants.GetSample(samplePos9);
                    var sample10 = this.borderConstants.GetSample(samplePos10);
                    var sample11 = this.borderConstants.GetSample(samplePos11);
                    var sample12 = this.borderConstants.GetSample(samplePos12);
                    var sample13 = this.borderConstants.GetSample(samplePos13);
                    var sample14 = this.borderConstants.GetSample(samplePos14);
                    var sample15 = this.borderConstants.GetSample(samplePos15);
                    var sample16 = this.borderConstants.GetSample(samplePos16);

                    // The argument order must match the position order above, because
                    // CombineSamples receives the samples purely by position in its parameter
                    // list.
                    var result =
                        this.multisample16xConstants.CombineSamples(
                            sample1, sample2, sample3, sample4, sample5, sample6, sample7,
                            sample8, sample9, sample10, sample11, sample12, sample13,
                            sample14, sample15, sample16);

                    return result;
                }

                /// <summary>
                /// Marked for unmanaged callers with the stdcall convention so a pointer to this
                /// static method can be handed to native Direct2D as the effect's factory. Managed
                /// code cannot call it directly.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    // Creates the native effect instance for this shader type and writes it
                    // through effectImpl. The int returned is the native status code passed back
                    // to Direct2D.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixSoftBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            [AutoConstructor]
            internal readonly partial struct MatrixHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Built from the input rectangle, so samples are limited against those integer
                /// bounds.
                /// </summary>
                private readonly HardBorderConstants borderConstants;
                /// <summary>
                /// Holds the inverse transform used to turn scene positions into input sample
                /// positions.
                /// </summary>
                private readonly MatrixConstants transformConstants;
                /// <summary>
                /// Built from offsets computed from the same inverse matrix, so the spread of the
                /// sixteen samples in input space follows the transform.
                /// </summary>
                private readonly Multisample16xConstants multisample16xConstants;

                /// <summary>
                /// Chains to the constructor generated from the three fields, in their declared
                /// order of border, matrix and multisample constants. Reordering the fields would
                /// change which argument lands in which field.
                /// </summary>
                public MatrixHardBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
                    : this(new(inputRect), new(invTransformMatrix), new(GetMsaa16xOffsets(invTransformMatrix)))
                {
                }

                /// <summary>
                /// Same per-pixel pipeline as the soft-border shader. Only the type of
                /// borderConstants differs.
                /// </summary>
                public readonly Float4 Execute()
                {
                    var scenePos = D2D.GetScenePosition().XY;
                    var samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                    var samplePos1 = this.multisample16xConstants.GetSamplePos1(samplePos);
                    var samplePos2 = this.multisample16xConstants.GetSamplePos2(samplePos);
                    var samplePos3 = this.multisample16xConstants.GetSamplePos3(samplePos);
                    var samplePos4 = this.multisample16xConstants.GetSamplePos4(samplePos);
                    var samplePos5 = this.multisample16xConstants.GetSamplePos5(samplePos);
                    var samplePos6 = this.multisample16xConstants.GetSamplePos6(samplePos);
                    var samplePos7 = this.multisample16xConstants.GetSamplePos7(samplePos);
                    var samplePos8 = this.multisample16xConstants.GetSamplePos8(samplePos);
                    var samplePos9 = this.multisample16xConstants.GetSamplePos9(samplePos);
                    var samplePos10 = this.multisample16xConstants.GetSamplePos10(samplePos);
                    var samplePos11 = this.multisample16xConstants.GetSamplePos11(samplePos);
                    var samplePos12 = this.multisample16xConstants.GetSamplePos12(samplePos);
                    var samplePos13 = this.multisample16xConstants.GetSamplePos13(samplePos);
                    var samplePos14 = this.multisample16xConstants.GetSamplePos14(samplePos);
                    var samplePos15 = this.multisample16xConstants.GetSamplePos15(samplePos);
                    var samplePos16 = this.multisample16xConstants.GetSamplePos16(samplePos);

                    // The hard-border constants decide each sample's value from the input
                    // rectangle given at construction.
                    var sample1 = this.borderConstants.GetSample(samplePos1);
                    var sample2 = this.borderConstants.GetSample(samplePos2);
                    var sample3 = this.borderConstants.GetSample(samplePos3);
                    var sample4 = this.borderConstants.GetSample(samplePos4);
                    var sample5 = this.borderConstants.GetSample(samplePos5);
                    var sample6 = this.borderConstants.GetSample(samplePos6);
                    var sample7 = this.borderConstants.GetSample(samplePos7);
                    var sample8 = this.borderConstants.GetSample(samplePos8);
                    var sample9 = this.borderConstants.GetSample(samplePos9);
                    var sample10 = this.borderConstants.GetSample(samplePos10);
                    var sample11 = this.borderConstants.GetSample(samplePos11);
                    var sample12 = this.borderConstants.GetSample(samplePos12);
                    var sample13 = this.borderConstants.GetSample(samplePos13);
                    var sample14 = this.borderConstants.GetSample(samplePos14);
                    var sample15 = this.borderConstants.GetSample(samplePos15);
                    var sample16 = this.borderConstants.GetSample(samplePos16);

                    // Samples are passed in the same order as their positions were generated,
                    // keeping each sample paired with its own offset.
                    var result =
                        this.multisample16xConstants.CombineSamples(
                            sample1, sample2, sample3, sample4, sample5, sample6, sample7,
                            sample8, sample9, sample10, sample11, sample12, sample13,
                            sample14, sample15, sample16);

                    // The combined color is this pixel's output. No extra per-pixel scaling
                    // happens here beyond what CombineSamples does.
                    return result;
                }
            }
        }


        #endregion
    }
}
