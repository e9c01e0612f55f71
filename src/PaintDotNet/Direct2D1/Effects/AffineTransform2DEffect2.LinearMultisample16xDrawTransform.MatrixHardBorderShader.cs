/*
 * Computes each output pixel by mapping its scene position into source sample space, reading the
 * source at that center and at sixteen further points placed around it, and merging all seventeen
 * colors into one. Three constant groups work together: the transform constants do the
 * scene-to-sample mapping, the multisample constants both place the sixteen points and combine the
 * colors, and the border constants perform every read.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using static ComputeSharp.D2D1.D2D;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class LinearMultisample16xDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct MatrixHardBorderShader
                : ID2D1PixelShader
            {
                public Float4 Execute()
                {
                    // GetScenePosition returns four components; only XY is used and the rest are
                    // dropped.
                    Float2 scenePos = GetScenePosition().XY;
                    // The mapping happens once per pixel, and every later sample point is derived
                    // from this single position, so any change to the transform shifts all
                    // seventeen reads together.
                    Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                    // Each of the sixteen points comes from its own getter, all fed the same
                    // center. They are later passed by position, so point n must stay paired with
                    // sample n and argument slot n; reordering only one of these groups would give
                    // colors to the wrong slots.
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

                    // The center is read as well, apart from the sixteen offset points, and goes
                    // first into CombineSamples. Every read goes through the border constants, so
                    // positions outside the source follow whatever rule those constants apply.
                    Float4 linearSample = this.borderConstants.GetSample(samplePos);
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

                    // The same constants that placed the points also merge the colors, which keeps
                    // placement and combination in one object.
                    Float4 combinedSample = this.multisample16xConstants.CombineSamples(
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

                    // No clamping or other adjustment happens here; the combined color is the
                    // pixel's output as is.
                    return combinedSample;
                }
            }
        }
    }
}
