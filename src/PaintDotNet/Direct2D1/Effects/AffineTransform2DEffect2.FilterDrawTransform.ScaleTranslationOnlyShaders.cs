/*
 * Direct2D pixel shaders, built with ComputeSharp, draw an input image under a transform that has
 * only scale and translation. For each output pixel, Execute takes its scene position, maps it
 * back through inverse scale and offset constants to a position in the input, and asks a
 * border-constants object for the color there. The two shader structs hold different
 * border-constants types, and the hard-border one also asks for point filtering of its input.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class FilterDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct ScaleOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// The stdcall, unmanaged-callable signature lets native code call this method
                /// through a function pointer; it writes the new effect through effectImpl and
                /// returns the status from CreateEffectUnsafe.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateScaleOnlyHardBorderEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlyHardBorderShader>(effectImpl);
                }
            }

            /// <summary>
            /// Input 0 is marked complex because Execute samples it at computed positions, not only
            /// at the current pixel; scene position must be requested for GetScenePosition to be
            /// usable.
            /// </summary>
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
#pragma warning disable CA2252 // This API requires opting into preview features.. why are we getting this here?
            internal readonly partial struct ScaleTranslationOnlySoftBorderShader
                : ID2D1PixelShader
            {
                private readonly SoftBorderConstants borderConstants;
                private readonly ScaleTranslationOnlyConstants transformConstants;

                /// <summary>
                /// The values are inverses because the shader maps each output position back into
                /// the input, not input to output.
                /// </summary>
                public ScaleTranslationOnlySoftBorderShader(RectInt32 inputRect, Vector2Double invScale, Vector2Double invOffset)
                {
                    this.borderConstants = new SoftBorderConstants(inputRect);
                    this.transformConstants = new ScaleTranslationOnlyConstants(invScale, invOffset);
                }

                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                    
                    // The border constants, built from inputRect, decide the color returned for
                    // positions in the input.
                    Float4 sample = borderConstants.GetSample(samplePos);
                    
                    return sample;
                }

                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateScaleTranslationOnlySoftBorderEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlySoftBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct ScaleTranslationOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Unlike the soft variant, this one pairs hard-border constants with
                /// point-filtered sampling of the input.
                /// </summary>
                private readonly HardBorderNoRotationConstants borderConstants;
                private readonly ScaleTranslationOnlyConstants transformConstants;

                public ScaleTranslationOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invScale, Vector2Double invOffset)
                {
                    this.borderConstants = new HardBorderNoRotationConstants(inputRect);
                    this.transformConstants = new ScaleTranslationOnlyConstants(invScale, invOffset);
                }

                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                    
                    return borderConstants.GetSample(samplePos);
                }
            }
        }
    }
}
#pragma warning restore CA2252
