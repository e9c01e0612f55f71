/*
 * Two Direct2D pixel shaders for a scale-only transform share one per-pixel path. Each output
 * scene position is mapped back into input sample space. Four nearby positions are then derived
 * from it, and the mapped point plus those four are read through border constants. The five reads
 * are merged by `Multisample4xConstants.CombineSamples`. The shaders differ only in their border
 * constants: the hard-border variant reads its input with point filtering and builds its constants
 * from an input rectangle and inverse scale.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class LinearMultisample4xDrawTransform : BaseDrawTransform
    {
        #region Shaders

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct ScaleOnlySoftBorderShader(
            ScaleOnlyConstants transformConstants,
            SoftBorderConstants borderConstants,
            Multisample4xConstants multisample4xConstants)
            : ID2D1PixelShader
        {
            #region Execute

            public Float4 Execute()
            {
                // The scene position is only available because the struct carries
                // `D2DRequiresScenePosition`; without that attribute this call has no position to
                // return.
                Float2 scenePos = D2D.GetScenePosition().XY;
                // Maps the output pixel back to where it falls in the input, so the remaining
                // reads happen in input coordinates.
                Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);

                // The four offsets are computed from the already-mapped position, so they are
                // spaced in input units rather than output pixels.
                Float2 samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                Float2 samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                Float2 samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                Float2 samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);

                // The mapped point itself is read as well, and `CombineSamples` receives it
                // alongside the four offset reads.
                Float4 linearSample = borderConstants.GetSample(samplePos);
                Float4 sample1 = borderConstants.GetSample(samplePos1);
                Float4 sample2 = borderConstants.GetSample(samplePos2);
                Float4 sample3 = borderConstants.GetSample(samplePos3);
                Float4 sample4 = borderConstants.GetSample(samplePos4);

                return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }

            #endregion

            /// <summary>
            /// The stdcall, unmanaged-callable signature lets native Direct2D call this as an
            /// effect factory through a raw function pointer. The int from `CreateEffectUnsafe` is
            /// passed back to the caller as-is.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlySoftBorderShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct ScaleOnlyHardBorderShader : ID2D1PixelShader
        {
            private readonly HardBorderNoRotationConstants borderConstants;
            private readonly ScaleOnlyConstants transformConstants;
            private readonly Multisample4xConstants multisample4xConstants;

            /// <summary>
            /// Derives all three constant sets from only the input rectangle and the inverse scale,
            /// keeping the offsets consistent with the mapping.
            /// </summary>
            public ScaleOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invScale)
            {
                this.borderConstants = new HardBorderNoRotationConstants(inputRect);
                this.transformConstants = new ScaleOnlyConstants(invScale);
                // Scaling the unit offset by `invScale` puts the sub-sample spacing in input
                // units. For example, an `invScale` of (2, 2) doubles each component of
                // `Msaa4xUnitOffset`.
                Vector2Double unitOffset = Msaa4xUnitOffset * invScale;
                this.multisample4xConstants = new Multisample4xConstants(unitOffset);
            }

            #region Execute

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                Float2 samplePos1 = this.multisample4xConstants.GetSamplePos1(samplePos);
                Float2 samplePos2 = this.multisample4xConstants.GetSamplePos2(samplePos);
                Float2 samplePos3 = this.multisample4xConstants.GetSamplePos3(samplePos);
                Float2 samplePos4 = this.multisample4xConstants.GetSamplePos4(samplePos);

                Float4 linearSample = this.borderConstants.GetSample(samplePos);
                Float4 sample1 = this.borderConstants.GetSample(samplePos1);
                Float4 sample2 = this.borderConstants.GetSample(samplePos2);
                Float4 sample3 = this.borderConstants.GetSample(samplePos3);
                Float4 sample4 = this.borderConstants.GetSample(samplePos4);

                return this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }

            #endregion

            /// <summary>
            /// Same factory entry point as the soft-border shader, bound to this struct's shader
            /// type.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlyHardBorderShader>(effectImpl);
            }
        }

        #endregion
    }
}
