/*
 * Turns edge distance into a bevel lighting factor. Height rises smoothly from 0 to 1 as the edge
 * distance goes from 0 to bevelRamp. Central differences of the four neighbouring heights, scaled
 * by reliefGain, give a surface normal, and its clamped dot product with lightDirection sets the
 * shade.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    internal readonly partial struct MosaicTriangleShader : IPixelShader<MosaicTriangleShader>
    {

        private float GetBevelModulation(float2 pixel, float edgeDistance)
        {
            if (constants.bevelDepth <= 0f)
            {
                return 1f;
            }

            // Past bevelRamp plus the one-pixel neighbour reach, the pixel is left unshaded and no
            // neighbour heights are sampled.
            if (edgeDistance > constants.bevelRamp + 1f)
            {
                return 1f;
            }

            float heightLeft = GetHeight(pixel - new float2(1, 0));
            float heightRight = GetHeight(pixel + new float2(1, 0));
            float heightUp = GetHeight(pixel - new float2(0, 1));
            float heightDown = GetHeight(pixel + new float2(0, 1));

            float2 slope = new float2(heightRight - heightLeft, heightDown - heightUp) * constants.reliefGain;
            float3 normal = Hlsl.Normalize(new float3(-slope.X, -slope.Y, 1f));
            float shade = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));

            // Blends from 1 to twice the shade by bevelDepth. For example, depth 0.5 and shade 0.8
            // give 1.3, and a shade of 0.5 leaves brightness unchanged.
            return Hlsl.Lerp(1f, 2f * shade, constants.bevelDepth);
        }

        private float GetHeight(float2 pixel)
        {
            return
                Hlsl.SmoothStep(
                    0f,
                    constants.bevelRamp,
                    GetEdgeDistance(pixel));
        }
    }
}
