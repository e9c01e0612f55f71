/*
 * Defines the Direct2D pixel shaders for a full affine transform in the nearest-neighbor-up,
 * linear-down mode. The hard-border shader maps each output scene position through an inverse
 * matrix into scaled-up sample space. It decides whether the pixel is in bounds from the nearest
 * sample there, then returns a linear sample gated by that decision. Each shader exposes a
 * native-callable factory that builds its effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearDownDrawTransform : BaseDrawTransform
    {
        internal readonly partial struct MatrixSoftBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// Stdcall entry point that native code can call through a function pointer; it writes
            /// the created effect through effectImpl and returns the int result of
            /// CreateEffectUnsafe.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSoftBorderEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixSoftBorderShader>(effectImpl);
            }
        }

        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        internal readonly partial struct MatrixHardBorderShader(
            RectInt32 inputRect,
            Matrix3x2Double scaledUpInvTransformMatrix,
            Vector2Double scaleUp)
            : ID2D1PixelShader
        {
            private readonly HardBorderConstants borderConstants = new HardBorderConstants(inputRect);
            private readonly MatrixConstants transformConstants = new MatrixConstants(scaledUpInvTransformMatrix);
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants = new NearestNeighborUpLinearDownConstants(scaleUp);

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 scaledUpPos = transformConstants.TransformSceneToSamplePosition(scenePos);
                // Bounds are tested on the nearest-neighbor position rather than the linear one,
                // so whether a pixel counts as inside the input follows whole source pixels and
                // the border stays hard.
                bool isSamplePosInBounds = borderConstants.baseConstants.IsSamplePositionInBounds(linearDownConstants.GetNearestSamplePos(scaledUpPos));
                Float2 linearSamplePos = linearDownConstants.GetLinearSamplePos(scaledUpPos);
                return borderConstants.baseConstants.GetHardSample(linearSamplePos, isSamplePosInBounds);
            }

            /// <summary>
            /// Same factory pattern as the soft-border shader, instantiated for this shader type.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateHardBorderEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixHardBorderShader>(effectImpl);
            }
        }
    }
}
