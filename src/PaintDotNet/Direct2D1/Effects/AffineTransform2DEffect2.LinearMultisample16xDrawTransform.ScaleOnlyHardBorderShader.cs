/*
 * A pixel shader maps each output pixel's scene position into input sample space, reads the base
 * position plus sixteen offset positions through a border helper, and blends the seventeen reads
 * with CombineSamples. The static CreateEffect entry point lets native code build an effect for
 * this shader type. A second shader struct, for the scale-and-translation case with a soft border,
 * holds three constant groups that its constructor builds from the input rectangle, inverse scale
 * and inverse offset. Its sixteen sample offsets are computed from the inverse scale.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
    {
        #region Draw
        internal sealed partial class LinearMultisample16xDrawTransform : BaseDrawTransform
        {
            // Case 5: Scale + hard border
            internal readonly partial struct ScaleOnlyHardBorderShader : ID2D1PixelShader
            {
                public float4 Execute()
                {
                    // GetScenePosition returns a float4, and XY keeps only the x and y scene
                    // coordinates of the output pixel being shaded.
                    float2 scenePos = D2D.GetScenePosition().XY;
                    // Every later position is derived from this one mapped position, so the
                    // transform constants alone decide where in the input this pixel samples.
                    float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);

                    // Each GetSamplePosN applies one fixed offset from multisample16xConstants to
                    // the same base position, giving sixteen distinct points around it.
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

                    // The base position is read as well as the sixteen offset points, and all
                    // seventeen go through the same borderConstants.GetSample. Positions near or
                    // past the input edge are therefore treated alike for every read.
                    float4 linearSample = borderConstants.GetSample(samplePos);
                    float4 sample1 = borderConstants.GetSample(samplePos1);
                    float4 sample2 = borderConstants.GetSample(samplePos2);
                    float4 sample3 = borderConstants.GetSample(samplePos3);
                    float4 sample4 = borderConstants.GetSample(samplePos4);
                    float4 sample5 = borderConstants.GetSample(samplePos5);
                    float4 sample6 = borderConstants.GetSample(samplePos6);
                    float4 sample7 = borderConstants.GetSample(samplePos7);
                    float4 sample8 = borderConstants.GetSample(samplePos8);
                    float4 sample9 = borderConstants.GetSample(samplePos9);
                    float4 sample10 = borderConstants.GetSample(samplePos10);
                    float4 sample11 = borderConstants.GetSample(samplePos11);
                    float4 sample12 = borderConstants.GetSample(samplePos12);
                    float4 sample13 = borderConstants.GetSample(samplePos13);
                    float4 sample14 = borderConstants.GetSample(samplePos14);
                    float4 sample15 = borderConstants.GetSample(samplePos15);
                    float4 sample16 = borderConstants.GetSample(samplePos16);

                    // The base sample comes first and samples 1 to 16 follow in order. Swapping
                    // arguments would pair a sample with the wrong weight or slot in
                    // CombineSamples.
                    return multisample16xConstants.CombineSamples(linearSample, sample1, sample2, sample3,
                        sample4, sample5, sample6, sample7, sample8,
                        sample9, sample10, sample11, sample12, sample13,
                        sample14, sample15, sample16);
                }

                /// <summary>
                /// UnmanagedCallersOnly with the stdcall convention lets native code call this
                /// static method through a function pointer. That is why it takes a raw void** and
                /// returns an int rather than using managed types.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    // The int result of CreateEffectUnsafe is returned unchanged, and the created
                    // effect is written through effectImpl.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlyHardBorderShader>(effectImpl);
                }
            }

            // Case 6: Scale and translation + soft border
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct ScaleTranslationOnlySoftBorderShader : ID2D1PixelShader
            {
                private readonly SoftBorderConstants borderConstants;
                private readonly ScaleTranslationOnlyConstants transformConstants;
                private readonly Multisample16xConstants multisample16xConstants;

                public ScaleTranslationOnlySoftBorderShader(
                    RectInt32 inputRect,
                    Vector2Double invScale,
                    Vector2Double invOffset)
                {
                    // The soft border constants are built only from inputRect, so the edge
                    // handling depends on the input bounds and not on the transform.
                    this.borderConstants = new SoftBorderConstants(inputRect);
                    // invScale and invOffset describe the inverse mapping, which is what carries
                    // an output scene position back to an input position.
                    this.transformConstants = new ScaleTranslationOnlyConstants(invScale, invOffset);

                    // The offsets are computed from invScale, so the spacing of the sixteen sample
                    // points follows the scale factor rather than staying fixed.
                    Vector2Float[] offsets = GetMsaa16xOffsets(invScale);
                    this.multisample16xConstants = new Multisample16xConstants(offsets);
                }
            }
        }
        #endregion
    }
}
