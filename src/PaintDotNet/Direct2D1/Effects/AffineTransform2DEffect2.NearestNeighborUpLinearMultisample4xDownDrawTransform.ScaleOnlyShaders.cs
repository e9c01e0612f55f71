/*
 * Defines Direct2D pixel shaders for an affine transform limited to scaling, or to scaling plus
 * translation, where each output pixel is built from five samples of a single input image. For
 * every output pixel, Execute reads the scene position and maps it through the transform constants
 * into a scaled-up sample position. It splits that position into a texel position and a block
 * position and derives five sample positions from them. Each sample is read through a
 * border-constants object, soft or hard depending on the shader, and the multisample constants
 * merge the five results. The static create methods act as native-callable effect factories for
 * their shader types.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
{
    internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform : BaseDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct ScaleOnlySoftBorderShader(
            RectInt32 inputRect,
            Vector2Double scaledUpInvScale,
            Vector2Double scaleUp)
            : ID2D1PixelShader
        {
            /// <summary>
            /// Soft and hard variants both build their border constants from inputRect; the type of
            /// this field is the only difference between the two shaders' pipelines.
            /// </summary>
            private readonly SoftBorderConstants borderConstants = new(inputRect);
            private readonly ScaleOnlyConstants transformConstants = new(scaledUpInvScale);
            /// <summary>
            /// The offset is built from the same scaledUpInvScale that transformConstants receives,
            /// so sample spacing and the scene-to-sample mapping stay in step when the scale
            /// changes.
            /// </summary>
            private readonly NearestNeighborUpLinearMultisample4xDownConstants multisample4xConstants = new(
                scaledUpUnitOffset: Msaa4xUnitOffset * scaledUpInvScale,
                scaleUp);

            /// <summary>
            /// Runs once per output pixel; GetScenePosition works here only because of
            /// D2DRequiresScenePosition, and reading input 0 at computed positions relies on it
            /// being declared complex.
            /// </summary>
            public Float4 Execute()
            {
                var scenePos = D2D.GetScenePosition().XY;
                var scaledUpPos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                var texelPos = this.multisample4xConstants.GetTexelPos(scaledUpPos);
                // blockPos takes both the scaled-up position and its texel position, so it has to
                // be computed after texelPos.
                var blockPos = this.multisample4xConstants.GetBlockPos(scaledUpPos, texelPos);

                // All five positions come from the same texel and block pair; borderConstants
                // decides how each read relates to inputRect.
                var linearSample = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos(texelPos, blockPos));
                var sample1 = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos1(texelPos, blockPos));
                var sample2 = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos2(texelPos, blockPos));
                var sample3 = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos3(texelPos, blockPos));
                var sample4 = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos4(texelPos, blockPos));

                // The linear sample is passed separately from the four numbered samples, and
                // CombineSamples produces the returned colour.
                return this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }

            /// <summary>
            /// UnmanagedCallersOnly with stdcall lets native Direct2D call this as an effect
            /// factory; the returned int is the status code from creating the shader's effect
            /// implementation into effectImpl.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSoftBorderEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlySoftBorderShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct ScaleOnlyHardBorderShader(
            RectInt32 inputRect,
            Vector2Double scaledUpInvScale,
            Vector2Double scaleUp)
            : ID2D1PixelShader
        {
            /// <summary>
            /// Same pipeline as the soft-border shader; only this border-constants type changes how
            /// samples near the edges of inputRect are read.
            /// </summary>
            private readonly HardBorderNoRotationConstants borderConstants = new(inputRect);
            private readonly ScaleOnlyConstants transformConstants = new(scaledUpInvScale);
            private readonly NearestNeighborUpLinearMultisample4xDownConstants multisample4xConstants = new(
                scaledUpUnitOffset: Msaa4xUnitOffset * scaledUpInvScale,
                scaleUp);

            public Float4 Execute()
            {
                var scenePos = D2D.GetScenePosition().XY;
                var scaledUpPos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                var texelPos = this.multisample4xConstants.GetTexelPos(scaledUpPos);
                var blockPos = this.multisample4xConstants.GetBlockPos(scaledUpPos, texelPos);

                var linearSample = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos(texelPos, blockPos));
                var sample1 = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos1(texelPos, blockPos));
                var sample2 = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos2(texelPos, blockPos));
                var sample3 = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos3(texelPos, blockPos));
                var sample4 = this.borderConstants.GetSample(this.multisample4xConstants.GetLinearSamplePos4(texelPos, blockPos));

                return this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }

            /// <summary>
            /// Native-callable factory that creates the hard-border shader effect, with the same
            /// calling rules as the soft-border factory.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateHardBorderEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlyHardBorderShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct ScaleTranslationOnlySoftBorderShader(
            RectInt32 inputRect,
            Vector2Double scaledUpInvScale,
            Vector2Double scaledUpInvOffset,
            Vector2Double scaleUp)
            : ID2D1PixelShader
        {
            private readonly SoftBorderConstants borderConstants = new(inputRect);
            /// <summary>
            /// Unlike the scale-only shaders, the mapping also takes scaledUpInvOffset, so it
            /// includes a translation; the multisample offset below still depends only on
            /// scaledUpInvScale.
            /// </summary>
            private readonly ScaleTranslationOnlyConstants transformConstants = new(scaledUpInvScale, scaledUpInvOffset);
            private readonly NearestNeighborUpLinearMultisample4xDownConstants multisample4xConstants = new(
                scaledUpUnitOffset: Msaa4xUnitOffset * scaledUpInvScale,
                scaleUp);
        }
    }
}
