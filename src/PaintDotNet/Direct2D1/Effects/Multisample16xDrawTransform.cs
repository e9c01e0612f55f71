/*
 * Two Direct2D pixel shaders resample one input through a 2D transform, taking 16 samples for each
 * output pixel. Each Execute reads the pixel's scene position and maps it to a source position
 * with transform constants. It then derives 16 sample positions from multisample constants, reads
 * the input at each one through border constants and blends the 16 results into one color. The
 * matrix shader builds all three constant sets from the input rectangle and inverse matrix passed
 * to its constructor. The scale-and-translation shader runs the same steps with its own constants
 * and exposes an unmanaged CreateEffect callback that creates an effect for that shader.
 */
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class Multisample16xDrawTransform
        : BaseDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MatrixSoftBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
            : ID2D1PixelShader
        {
            /// <summary>
            /// Built from the input rectangle so that every input read in Execute goes through the
            /// same border rules. Like the other fields, it is part of the shader's constant data,
            /// so it is fixed for the lifetime of this struct value.
            /// </summary>
            private readonly SoftBorderConstants borderConstants = new SoftBorderConstants(inputRect);
            /// <summary>
            /// Holds the inverse matrix because Execute starts from the output pixel and works back
            /// to the place where it reads the input.
            /// </summary>
            private readonly MatrixConstants transformConstants = new MatrixConstants(invTransformMatrix);
            /// <summary>
            /// The 16 offsets are computed once, at construction, from the same inverse matrix, so
            /// Execute does no per-pixel work to build the pattern. A different matrix needs a new
            /// shader value.
            /// </summary>
            private readonly Multisample16xConstants multisample16xConstants = new Multisample16xConstants(
                GetMsaa16xOffsets(invTransformMatrix));

            /// <summary>
            /// Reads the input at positions other than the pixel's own coordinate. That is why the
            /// attributes above declare input 0 as complex and ask for scene positions.
            /// </summary>
            public float4 Execute()
            {
                // GetScenePosition returns a four-component value. Only XY, the output pixel's
                // position in scene coordinates, is used.
                var scenePos = D2D.GetScenePosition().XY;
                // Maps that output position back through the inverse matrix into the input's
                // coordinate space. All 16 sample positions below are derived from this one point.
                var samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);

                // Each GetSamplePosN places one point of the 16-point pattern relative to
                // samplePos. All positions are computed before any input is read.
                float2 samplePos1 = multisample16xConstants.GetSamplePos1(samplePos);
                float2 samplePos2 = multisample16xConstants.GetSamplePos2(samplePos);
                float2 samplePos3 = multisample16xConstants.GetSamplePos3(samplePos);
                float2 samplePos4 = multisample16xConstants.GetSamplePos4(samplePos);
                float2 samplePos5 = multisample16xConstants.GetSamplePos5(samplePos);
                float2 samplePos6 = multisample16xConstants.GetSamplePos6(samplePos);
                float2 samplePos7 = multisample16xConstants.GetSamplePos7(samplePos);
                float2 samplePos8 = multisample16xConstants.GetSamplePos8(samplePos);
                float2 samplePos9 = multisample16xConstants.GetSamplePos9(samplePos);
                float2 samplePos10 = multisample16xConstants.GetSamplePos10(samplePos);
                float2 samplePos11 = multisample16xConstants.GetSamplePos11(samplePos);
                float2 samplePos12 = multisample16xConstants.GetSamplePos12(samplePos);
                float2 samplePos13 = multisample16xConstants.GetSamplePos13(samplePos);
                float2 samplePos14 = multisample16xConstants.GetSamplePos14(samplePos);
                float2 samplePos15 = multisample16xConstants.GetSamplePos15(samplePos);
                float2 samplePos16 = multisample16xConstants.GetSamplePos16(samplePos);

                // Every read goes through the border constants, so positions near or beyond the
                // edge of the input rectangle are handled by those border rules.
                var sample1 = borderConstants.GetSample(samplePos1);
                var sample2 = borderConstants.GetSample(samplePos2);
                var sample3 = borderConstants.GetSample(samplePos3);
                var sample4 = borderConstants.GetSample(samplePos4);
                var sample5 = borderConstants.GetSample(samplePos5);
                var sample6 = borderConstants.GetSample(samplePos6);
                var sample7 = borderConstants.GetSample(samplePos7);
                var sample8 = borderConstants.GetSample(samplePos8);
                var sample9 = borderConstants.GetSample(samplePos9);
                var sample10 = borderConstants.GetSample(samplePos10);
                var sample11 = borderConstants.GetSample(samplePos11);
                var sample12 = borderConstants.GetSample(samplePos12);
                var sample13 = borderConstants.GetSample(samplePos13);
                var sample14 = borderConstants.GetSample(samplePos14);
                var sample15 = borderConstants.GetSample(samplePos15);
                var sample16 = borderConstants.GetSample(samplePos16);

                // Blends the 16 samples into the output color, passing them in the same 1-to-16
                // order as the positions they came from.
                return multisample16xConstants.CombineSamples(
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
        }

        internal readonly partial struct ScaleTranslationOnlyHardBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// Follows the same steps as the matrix shader's Execute but uses the constants of this
            /// struct. Keep the two sequences in step when editing either one.
            /// </summary>
            public float4 Execute()
            {
                var scenePos = D2D.GetScenePosition().XY;
                // Maps the output scene position into input space with this shader's transform
                // constants.
                var samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);

                // Builds the same 16-point pattern around the mapped position before any input is
                // read.
                var samplePos1 = multisample16xConstants.GetSamplePos1(samplePos);
                var samplePos2 = multisample16xConstants.GetSamplePos2(samplePos);
                var samplePos3 = multisample16xConstants.GetSamplePos3(samplePos);
                var samplePos4 = multisample16xConstants.GetSamplePos4(samplePos);
                var samplePos5 = multisample16xConstants.GetSamplePos5(samplePos);
                var samplePos6 = multisample16xConstants.GetSamplePos6(samplePos);
                var samplePos7 = multisample16xConstants.GetSamplePos7(samplePos);
                var samplePos8 = multisample16xConstants.GetSamplePos8(samplePos);
                var samplePos9 = multisample16xConstants.GetSamplePos9(samplePos);
                var samplePos10 = multisample16xConstants.GetSamplePos10(samplePos);
                var samplePos11 = multisample16xConstants.GetSamplePos11(samplePos);
                var samplePos12 = multisample16xConstants.GetSamplePos12(samplePos);
                var samplePos13 = multisample16xConstants.GetSamplePos13(samplePos);
                var samplePos14 = multisample16xConstants.GetSamplePos14(samplePos);
                var samplePos15 = multisample16xConstants.GetSamplePos15(samplePos);
                var samplePos16 = multisample16xConstants.GetSamplePos16(samplePos);

                // Reads each point through this shader's border constants, which decide how
                // positions outside the input are treated.
                var sample1 = borderConstants.GetSample(samplePos1);
                var sample2 = borderConstants.GetSample(samplePos2);
                var sample3 = borderConstants.GetSample(samplePos3);
                var sample4 = borderConstants.GetSample(samplePos4);
                var sample5 = borderConstants.GetSample(samplePos5);
                var sample6 = borderConstants.GetSample(samplePos6);
                var sample7 = borderConstants.GetSample(samplePos7);
                var sample8 = borderConstants.GetSample(samplePos8);
                var sample9 = borderConstants.GetSample(samplePos9);
                var sample10 = borderConstants.GetSample(samplePos10);
                var sample11 = borderConstants.GetSample(samplePos11);
                var sample12 = borderConstants.GetSample(samplePos12);
                var sample13 = borderConstants.GetSample(samplePos13);
                var sample14 = borderConstants.GetSample(samplePos14);
                var sample15 = borderConstants.GetSample(samplePos15);
                var sample16 = borderConstants.GetSample(samplePos16);

                // Combines the 16 samples, in the order they were taken, into the output color.
                return multisample16xConstants.CombineSamples(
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
            /// Marks the method as a native entry point with the stdcall convention, matching the
            /// factory callback Direct2D calls to create a registered effect. Because of this
            /// attribute it can only be reached through a function pointer, not called directly
            /// from managed code.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // Hands creation to ComputeSharp for this shader type. The new effect is written
                // through effectImpl, and the status code is returned as the callback's int
                // result.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlyHardBorderShader>(effectImpl);
            }
        }
    }
}
