/*
 * Renders one output pixel of an affine transform in a Direct2D pixel shader using 16-sample
 * multisampling. The constructor runs once on the CPU and bakes the input rectangle and the
 * inverse matrix into constant structs. The per-pixel Execute then maps each scene position back
 * into input space, derives sixteen nearby sample positions, reads them through the border
 * constants and blends them. The two shader structs differ only in which border-constant type
 * controls sampling.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
{
    internal sealed partial class LinearMultisample16xDrawTransform : BaseDrawTransform
    {
        internal readonly partial struct MatrixSoftBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// The same inverse matrix feeds both the scene-to-sample mapping and
            /// GetMsaa16xOffsets, so the sample offsets stay consistent with how output pixels map
            /// into the input. All setup happens here, so Execute does no per-pixel setup of its
            /// own.
            /// </summary>
            public MatrixSoftBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
            {
                this.borderConstants = new SoftBorderConstants(
                    inputRect);

                this.transformConstants = new MatrixConstants(
                    invTransformMatrix);

                this.multisample16xConstants = new Multisample16xConstants(
                    GetMsaa16xOffsets(invTransformMatrix));
            }

            public Float4 Execute()
            {
                // The scene position is the output pixel's location in scene coordinates. Applying
                // the inverse matrix yields the input-space point that the pixel samples around.
                Float2 inputScenePos = D2D.GetScenePosition().XY;
                Float2 centerSamplePos = this.transformConstants.TransformSceneToSamplePosition(inputScenePos);

                // Each of the sixteen positions is the center plus a fixed offset stored when the
                // shader was constructed. Because the offsets do not depend on the pixel, every
                // output pixel uses the same sample pattern.
                Float2 samplePos1 = this.multisample16xConstants.GetSamplePos1(centerSamplePos);
                Float2 samplePos2 = this.multisample16xConstants.GetSamplePos2(centerSamplePos);
                Float2 samplePos3 = this.multisample16xConstants.GetSamplePos3(centerSamplePos);
                Float2 samplePos4 = this.multisample16xConstants.GetSamplePos4(centerSamplePos);
                Float2 samplePos5 = this.multisample16xConstants.GetSamplePos5(centerSamplePos);
                Float2 samplePos6 = this.multisample16xConstants.GetSamplePos6(centerSamplePos);
                Float2 samplePos7 = this.multisample16xConstants.GetSamplePos7(centerSamplePos);
                Float2 samplePos8 = this.multisample16xConstants.GetSamplePos8(centerSamplePos);
                Float2 samplePos9 = this.multisample16xConstants.GetSamplePos9(centerSamplePos);
                Float2 samplePos10 = this.multisample16xConstants.GetSamplePos10(centerSamplePos);
                Float2 samplePos11 = this.multisample16xConstants.GetSamplePos11(centerSamplePos);
                Float2 samplePos12 = this.multisample16xConstants.GetSamplePos12(centerSamplePos);
                Float2 samplePos13 = this.multisample16xConstants.GetSamplePos13(centerSamplePos);
                Float2 samplePos14 = this.multisample16xConstants.GetSamplePos14(centerSamplePos);
                Float2 samplePos15 = this.multisample16xConstants.GetSamplePos15(centerSamplePos);
                Float2 samplePos16 = this.multisample16xConstants.GetSamplePos16(centerSamplePos);

                // The center point is read as well, giving seventeen reads per pixel. Every read
                // goes through the border constants, so positions near or outside the input
                // rectangle are handled by that struct rather than here.
                Float4 linearSample = this.borderConstants.GetSample(centerSamplePos);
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
                // The center sample is passed first and kept separate from the sixteen
                // multisamples. How the seventeen values are weighted is decided entirely inside
                // CombineSamples.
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
            /// The stdcall, unmanaged-callable signature lets native Direct2D invoke this method
            /// through a function pointer as the effect factory. The created effect is written
            /// through effectImpl, and the int status from CreateEffectUnsafe is returned
            /// unchanged.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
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
            /// ComputeSharp passes these instance fields to the shader as its constants. Apart from
            /// the border-constant type, they match the fields the other shader uses.
            /// </summary>
            private readonly HardBorderConstants borderConstants;
            private readonly MatrixConstants transformConstants;
            private readonly Multisample16xConstants multisample16xConstants;

            /// <summary>
            /// This mirrors the other shader's constructor exactly, so both variants use identical
            /// transform and offset constants for the same inputs.
            /// </summary>
            public MatrixHardBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
            {
                this.borderConstants = new HardBorderConstants(
                    inputRect);

                this.transformConstants = new MatrixConstants(
                    invTransformMatrix);

                this.multisample16xConstants = new Multisample16xConstants(
                    GetMsaa16xOffsets(invTransformMatrix));
            }
        }
    }
}
