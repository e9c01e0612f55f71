/*
 * Direct2D pixel shaders for the scale-only case of the affine transform, plus a native factory
 * for the translation-only hard-border shader. Each shader reads its output pixel's scene position
 * and maps it through ScaleOnlyConstants to a position in the input. It then asks its border
 * constants for the sample at that position. The soft and hard variants differ in the border
 * constants they hold, and the hard one also samples input 0 with point filtering.
 */
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class FilterDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct TranslationOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// The stdcall, UnmanagedCallersOnly signature lets native code call this method
                /// through a function pointer. It passes the effect pointer to CreateEffectUnsafe
                /// and returns that call's int result unchanged.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateHardBorderEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<TranslationOnlyHardBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct ScaleOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Both constant blocks are built once in the constructor from the input rectangle
                /// and invScale, and Execute reads them for every pixel.
                /// </summary>
                private readonly SoftBorderConstants borderConstants;
                private readonly ScaleOnlyConstants transformConstants;

                public ScaleOnlySoftBorderShader(
                    RectInt32 inputRect,
                    Vector2Double invScale)
                {
                    this.borderConstants = new SoftBorderConstants(inputRect);
                    this.transformConstants = new ScaleOnlyConstants(invScale);
                }

                public float4 Execute()
                {
                    // Reading the scene position requires the D2DRequiresScenePosition attribute
                    // on the struct; only its XY part is used.
                    var scenePos = D2D.GetScenePosition().XY;
                    // The position is moved into input space first, so the border lookup works in
                    // input coordinates.
                    var samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    return this.borderConstants.GetSample(samplePos);
                }

                /// <summary>
                /// This factory follows the same pattern as CreateHardBorderEffect, but for the
                /// soft-border shader.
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
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            internal readonly partial struct ScaleOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// The no-rotation hard-border constants suit this shader because its transform
                /// only scales.
                /// </summary>
                private readonly HardBorderNoRotationConstants borderConstants;
                private readonly ScaleOnlyConstants transformConstants;

                public ScaleOnlyHardBorderShader(
                    RectInt32 inputRect,
                    Vector2Double invScale)
                {
                    this.borderConstants = new HardBorderNoRotationConstants(inputRect);
                    this.transformConstants = new ScaleOnlyConstants(invScale);
                }

                public float4 Execute()
                {
                    // This is the same path as the soft variant. With point filtering on input 0,
                    // each output pixel takes a single texel's value instead of a blend.
                    var scenePos = D2D.GetScenePosition().XY;
                    var samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    return this.borderConstants.GetSample(samplePos);
                }
            }
        }
    }
}
