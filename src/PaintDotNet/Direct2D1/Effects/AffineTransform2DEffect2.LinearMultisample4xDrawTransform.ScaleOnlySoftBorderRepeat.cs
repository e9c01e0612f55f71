/*
 * A Direct2D pixel shader that scales its single input. For each output pixel it maps the scene
 * position back into the source by scale alone. It then reads five source samples: one at the
 * mapped point and four in a square around it. Finally it blends them into one color. The
 * constructor fills the three constant blocks that every later call reads, with the input
 * rectangle feeding the border block.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.Marshalling;
namespace PaintDotNet.Direct2D1.Effects;

partial class AffineTransform2DEffect2
{
    partial class LinearMultisample4xDrawTransform
    {
        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]

        [D2DRequiresScenePosition]
        internal readonly partial struct ScaleOnlySoftBorderShader : ID2D1PixelShader
        {
            private readonly SoftBorderConstants borderConstants;
            private readonly ScaleOnlyConstants transformConstants;
            private readonly Multisample4xConstants multisample4xConstants;

            public ScaleOnlySoftBorderShader (
                RectInt32 inputRect,
                Vector2Double invScale)
            {
                this.borderConstants = new SoftBorderConstants (inputRect);
                this.transformConstants = new ScaleOnlyConstants (invScale);
                // The unit offset is multiplied by the inverse scale so that the four points cover
                // one destination pixel in source units; with invScale 0.5 the offsets are halved.
                this.multisample4xConstants = new Multisample4xConstants (Msaa4xUnitOffset * invScale);
            }

            public Float4 Execute ()
            {
                // Reading the scene position depends on the D2DRequiresScenePosition attribute on
                // this struct.
                Float2 scenePos = D2D.GetScenePosition ().XY;
                Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition (scenePos);

                // Sample in a square pattern in the destination pixel.
                Float2 samplePos1 = this.multisample4xConstants.GetSamplePos1 (samplePos);
                Float2 samplePos2 = this.multisample4xConstants.GetSamplePos2 (samplePos);
                Float2 samplePos3 = this.multisample4xConstants.GetSamplePos3 (samplePos);
                Float2 samplePos4 = this.multisample4xConstants.GetSamplePos4 (samplePos);

                // Each of the five positions goes through the border constants on its own.
                Float4 linearSample = this.borderConstants.GetSample (samplePos);
                Float4 sample1 = this.borderConstants.GetSample (samplePos1);
                Float4 sample2 = this.borderConstants.GetSample (samplePos2);
                Float4 sample3 = this.borderConstants.GetSample (samplePos3);
                Float4 sample4 = this.borderConstants.GetSample (samplePos4);

                // The center sample is passed separately from the four square samples.
                return this.multisample4xConstants.CombineSamples (linearSample, sample1, sample2, sample3, sample4);
            }
        }
    }
}
