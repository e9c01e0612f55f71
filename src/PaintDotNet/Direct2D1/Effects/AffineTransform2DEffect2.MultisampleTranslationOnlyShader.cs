/*
 * Two ComputeSharp Direct2D pixel shaders that each compute an output pixel from 16 samples of
 * their single input. For each pixel, Execute reads the scene position and maps it through the
 * transform constants to one sample position. The multisample constants spread that position into
 * 16, each is read through the border constants, and CombineSamples merges the 16 colors into the
 * returned value. In the scale-only shader the three constant structs are readonly fields set in
 * its constructor and then only read per pixel. The translation-only shader also exposes a stdcall
 * factory that native code can call to create its effect.
 */
using System.Runtime.CompilerServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class Multisample16xDrawTransform
            : BaseDrawTransform
        {
#nullable enable
            [D2DInputComplex(0)]
            [D2DInputCount(1)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct ScaleOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Built from the input rectangle alone; every one of the 16 reads in Execute goes
                /// through its GetSample.
                /// </summary>
                private readonly SoftBorderConstants borderConstants;
                /// <summary>
                /// Built from invScale; maps a scene position to the point around which the 16
                /// samples are taken, and is applied once per pixel before any offsets.
                /// </summary>
                private readonly ScaleOnlyConstants transformConstants;
                /// <summary>
                /// Holds the offsets produced by GetMsaa16xOffsets and the combining step: it turns
                /// the single sample position into 16 positions and merges the 16 resulting colors
                /// back into one.
                /// </summary>
                private readonly Multisample16xConstants multisample16xConstants;

                /// <summary>
                /// The same invScale feeds both the position mapping and the offset table, so the
                /// offset pattern is derived from the same scale used to map pixels to sample
                /// positions.
                /// </summary>
                public ScaleOnlySoftBorderShader(RectInt32 inputRect, Vector2Double invScale)
                {
                    this.borderConstants = new(inputRect);
                    this.transformConstants = new(invScale);
                    this.multisample16xConstants = new(GetMsaa16xOffsets(invScale));
                }

                /// <summary>
                /// Runs once per output pixel. All 16 positions are computed before any reads, and
                /// all 16 reads happen before combining, so CombineSamples receives each color as a
                /// separate argument.
                /// </summary>
                public Float4 Execute()
                {
                    // The scene position is available because the struct is marked
                    // D2DRequiresScenePosition; only its X and Y components are used.
                    Float2 scenePosition = D2D.GetScenePosition().XY;
                    // Every sample position below is an offset of this one transformed point, so
                    // the transform runs once per pixel rather than once per sample.
                    Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePosition);
                    // Each GetSamplePosN applies one entry of the offset table to samplePos.
                    // Sample N below is read at samplePosN, which keeps each color paired with its
                    // offset when it is passed to CombineSamples.
                    Float2 samplePos1 = this.multisample16xConstants.GetSamplePos1(samplePos);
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

                    // Reading at offset positions rather than at the current pixel is allowed
                    // because input 0 is declared complex with D2DInputComplex(0). Every read goes
                    // through the border constants built from the input rectangle.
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

                    // Reduces the 16 colors to the single Float4 written for this pixel; the
                    // arguments are passed in the same order as the samplePos numbering.
                    Float4 result = this.multisample16xConstants.CombineSamples(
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

                    return result;
                }
            }
#nullable disable

#nullable enable
            internal readonly partial struct TranslationOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Runs the same per-pixel pipeline as the scale-only shader: one transformed
                /// position, 16 offset positions, 16 reads through the border constants, and one
                /// combined color.
                /// </summary>
                public Float4 Execute()
                {
                    // Like the scale-only shader, this reads the pixel's scene position and keeps
                    // only X and Y.
                    Float2 scenePosition = D2D.GetScenePosition().XY;
                    // This is the only step that maps scene space to sample space; the 16 offsets
                    // below are applied after it.
                    Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePosition);
                    Float2 samplePos1 = this.multisample16xConstants.GetSamplePos1(samplePos);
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

                    // All reads pass through borderConstants.GetSample, so this shader's edge
                    // handling is whatever those constants implement.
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

                    // The 16 samples are combined in numbered order, the same way as in the
                    // scale-only shader, giving one color per output pixel.
                    Float4 result = this.multisample16xConstants.CombineSamples(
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

                    return result;
                }

                /// <summary>
                /// UnmanagedCallersOnly with stdcall lets this method's address be taken as a
                /// native function pointer, so native code can call it directly. It must therefore
                /// stay static, and its parameter and return types must stay blittable.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    // Hands effect creation for this shader type to ComputeSharp, passing
                    // effectImpl through as the out pointer. The int status is returned unchanged
                    // to the native caller.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<TranslationOnlyHardBorderShader>(effectImpl);
                }
            }
#nullable disable
        }
    }
}
