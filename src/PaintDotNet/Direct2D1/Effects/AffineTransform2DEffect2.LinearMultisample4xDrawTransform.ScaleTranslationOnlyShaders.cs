/*
 * Two Direct2D pixel shaders resample a single input under a transform that only scales or only
 * translates. Each one maps the output pixel's scene position back into input space, and the
 * mapping is set by the inverse scale and inverse offset. Each then reads the input at that point
 * and at four offset points around it, and blends the five reads into one color. The two shaders
 * differ only in how reads near the edge of the input rectangle are handled: one uses hard-border
 * constants, the other soft-border constants. Only the soft-border shader exposes a native factory
 * entry point.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using SysInterop = System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
    : CustomEffect<AffineTransform2DEffect2.Props>
{
    /// <summary>
    /// Draw transform for scale-only or translation-only transforms using multisample 
    /// anti-aliasing with 4x coverage and linear interpolation.
    /// </summary>
    internal sealed partial class LinearMultisample4xDrawTransform : BaseDrawTransform
    {
        /// <summary>
        /// Shader that combines 4x MSAA with linear interpolation.
        /// Used for scale-only or translation-only transforms with hard borders.
        /// </summary>
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct ScaleTranslationOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invScale, Vector2Double invOffset)
            : ID2D1PixelShader
        {
            /// <summary>
            /// Built once from inputRect when the shader struct is created, so the border test
            /// reuses this value for every pixel.
            /// </summary>
            private readonly HardBorderNoRotationConstants borderConstants = new HardBorderNoRotationConstants(inputRect);
            private readonly ScaleTranslationOnlyConstants transformConstants = new ScaleTranslationOnlyConstants(invScale, invOffset);
            /// <summary>
            /// The unit sample offset is multiplied by invScale, which lines the four extra sample
            /// points up with the same scaling that maps scene to sample positions. For example, at
            /// invScale (0.5, 0.5) each offset is half its unit length.
            /// </summary>
            private readonly Multisample4xConstants multisample4xConstants = new Multisample4xConstants((Vector2Double)Msaa4xUnitOffset * invScale);

            public Float4 Execute()
            {
                // D2D.GetScenePosition is only usable because the struct carries
                // D2DRequiresScenePosition. Only the x and y parts are used.
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                Float2 samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                Float2 samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                Float2 samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                Float2 samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);
                // The center read uses the unshifted position. It is passed first so
                // CombineSamples can tell it apart from the four offset reads.
                Float4 linearSample = borderConstants.GetSample(samplePos);
                Float4 sample1 = borderConstants.GetSample(samplePos1);
                Float4 sample2 = borderConstants.GetSample(samplePos2);
                Float4 sample3 = borderConstants.GetSample(samplePos3);
                Float4 sample4 = borderConstants.GetSample(samplePos4);
                // Each of the five reads has already gone through the border rules, so samples
                // that fall outside the input rectangle are blended as the border constants
                // returned them.
                return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }
        }

        /// <summary>
        /// Shader that combines 4x MSAA with linear interpolation.
        /// Used for scale-only or translation-only transforms with soft borders.
        /// </summary>
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct ScaleTranslationOnlySoftBorderShader(RectInt32 inputRect, Vector2Double invScale, Vector2Double invOffset)
            : ID2D1PixelShader
        {
            /// <summary>
            /// Same role as in the hard-border shader, but reads outside inputRect follow the
            /// soft-border rules.
            /// </summary>
            private readonly SoftBorderConstants borderConstants = new SoftBorderConstants(inputRect);
            private readonly ScaleTranslationOnlyConstants transformConstants = new ScaleTranslationOnlyConstants(invScale, invOffset);
            private readonly Multisample4xConstants multisample4xConstants = new Multisample4xConstants((Vector2Double)Msaa4xUnitOffset * invScale);

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                Float2 samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                Float2 samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                Float2 samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                Float2 samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);
                Float4 linearSample = borderConstants.GetSample(samplePos);
                Float4 sample1 = borderConstants.GetSample(samplePos1);
                Float4 sample2 = borderConstants.GetSample(samplePos2);
                Float4 sample3 = borderConstants.GetSample(samplePos3);
                Float4 sample4 = borderConstants.GetSample(samplePos4);
                return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }

            /// <summary>
            /// Direct2D calls this as a native stdcall function pointer when it needs a new effect
            /// instance, so it cannot be called from managed code.
            /// </summary>
            [SysInterop.UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // The helper writes the new effect into effectImpl. Its int result goes straight
                // back to Direct2D as the status code.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlySoftBorderShader>(effectImpl);
            }
        }
    }
}
