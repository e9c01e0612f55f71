/*
 * Paints the area around the canvas as an opaque color: the background color blended with a shadow
 * color whose weight falls off as a Gaussian of each pixel's distance from a rectangle. The pixel
 * shader takes no inputs. It reads its scene position, measures the squared distance to
 * shadowBorderLTRB, turns that into a weight with Gauss2 and the precomputed constants, and
 * blends.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

#nullable enable

namespace PaintDotNet.Canvas
{
    partial class BackgroundCanvasLayerView
    {
        [D2DInputCount(0)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct ShadowShader
            : IPixelShader<ShadowShader>
        {
            /// <summary>
            /// The shader has no inputs and can produce output anywhere, so both rectangles are
            /// logically infinite and the caller's draw rectangle decides what is shaded.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<ShadowShader>.CreateTransform(in ShadowShader shader)
            {
                var result = PixelShaderTransforms.CreateOutputOnly(
                    in shader,
                    RectInt32.LogicallyInfinite,
                    RectInt32.LogicallyInfinite);

                return result;
            }

            public readonly Float3 backgroundColor;
            public readonly Float4 shadowBorderLTRB;
            public readonly Float4 shadowColor;
            public readonly float inv2SigmaPow2;
            public readonly float invSqrtOfTauTimesSigmaPow2;
            public readonly float invSigmaAtX0;

            /// <summary>
            /// Inside the shadow rectangle xPow2 is 0, so w is the Gaussian peak scaled by
            /// invSigmaAtX0, which the caller supplies as the reciprocal of the Gaussian at zero.
            /// The output alpha is always 1.
            /// </summary>
            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                float xPow2 = DistanceSquared(this.shadowBorderLTRB, scenePos);
                float w = Gauss2(xPow2, this.inv2SigmaPow2, this.invSqrtOfTauTimesSigmaPow2) * this.invSigmaAtX0;
                Float4 topColor = w * this.shadowColor;
                return new Float4((topColor.RGB * topColor.A) + (this.backgroundColor.RGB * (1 - topColor.A)), 1);
            }

            private static float DistanceSquared(Float4 rectLTRB, Float2 p)
            {
                // Each component is positive only on the side where p lies outside the rectangle.
                // For L,T,R,B = 10,10,20,20 and p = (23,15), this gives (3,-5), which clamps to
                // (3,0) for a result of 9.
                var dxy0 = Hlsl.Max(rectLTRB.XY - p, p - rectLTRB.ZW);
                var dxy = Hlsl.Max(Float2.Zero, dxy0);
                return Hlsl.Dot(dxy, dxy);
            }

            /// <summary>
            /// The caller precomputes the reciprocals, so this does only a multiply, an exp and a
            /// multiply.
            /// </summary>
            private static float Gauss2(float xPow2, float inv2SigmaPow2, float invSqrtOfTauTimesSigmaPow2)
            {
                var numexp = -xPow2 * inv2SigmaPow2;
                var num = Hlsl.Exp(numexp);
                return num * invSqrtOfTauTimesSigmaPow2;
            }
        }
    }
}
