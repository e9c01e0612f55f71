/*
 * Colors a Penrose-rhomb mosaic. GetTile maps a scene point into tile space, FindRhomb finds the
 * rhomb containing it, and GetTile converts that rhomb's center back to scene coordinates.
 * GetTileFlatColor seeds a random stream from the tile coordinate, so all pixels of one tile share
 * the same jittered sample and lightness.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1.Effects;
using static ComputeSharp.Hlsl;
using static PaintDotNet.Effects.Gpu.HlslRandom;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect 
        : CustomEffect<PdnMosaicEffect.Props>
    {
        internal readonly partial struct MosaicPenroseShader
            : IPixelShader<MosaicPenroseShader>
        {
            /// <summary>
            /// Returns the rhomb corner in XY and its two edge-direction indices in Z and W. If no
            /// candidate contains the position, it falls back to the cell at Floor(position) with
            /// directions 0 and 1.
            /// </summary>
            private Float4 FindRhomb(Float2 position)
            {
                Float2 point = position * 2 / 5;

                for (float k = 0; k <= 3; ++k)
                {
                    for (float l = k + 1; l <= 4; ++l)
                    {
                        Float2 gridDirectionK = GetGridDirection(k);
                        Float2 gridDirectionL = GetGridDirection(l);
                        // This is the shared determinant for the Cramer's-rule solve and the ks/ls
                        // containment test below.
                        float divisor = Cross(gridDirectionK, gridDirectionL);
                        float gammaK = Round(Dot(point, gridDirectionK) + GetGamma(k));
                        float gammaL = Round(Dot(point, gridDirectionL) + GetGamma(l));
                        // The rounded indices may be one off, so the 3x3 neighboring intersections
                        // are also tried.
                        for (float yOffset = -1; yOffset <= 1; yOffset += 1.0f)
                        {
                            for (float xOffset = -1; xOffset <= 1; xOffset += 1.0f)
                            {
                                float cornerGammaK = gammaK + xOffset;
                                float cornerGammaL = gammaL + yOffset;
                                float lambdaK = cornerGammaK - GetGamma(k);
                                float lambdaL = cornerGammaL - GetGamma(l);
                                // This solves Dot(x, gridDirectionK) = lambdaK and Dot(x,
                                // gridDirectionL) = lambdaL, giving the point where the two chosen
                                // lines cross.
                                Float2 cornerCoords = new Float2(
                                    lambdaK * gridDirectionL.Y - lambdaL * gridDirectionK.Y,
                                    lambdaL * gridDirectionK.X - lambdaK * gridDirectionL.X) / divisor;
                                Float2 corner = new Float2();
                                for (float iLine = 0; iLine <= 4; ++iLine)
                                {
                                    float gamma;
                                    // Lines k and l keep their chosen indices, and every other
                                    // direction takes the ceiling index at the crossing. The sum
                                    // of index times direction is the rhomb corner.
                                    if (iLine == k)
                                        gamma = cornerGammaK;
                                    else if (iLine == l)
                                        gamma = cornerGammaL;
                                    else
                                        gamma = Ceil(Dot(cornerCoords, GetGridDirection(iLine)) + GetGamma(iLine));
                                    corner += gamma * GetGridDirection(iLine);
                                }

                                Float2 p = position - corner;
                                // A position is inside the parallelogram spanned from the corner
                                // only when both ks and ls are within [0, 1].
                                float ks = Cross(p, gridDirectionL) / divisor;
                                float ls = Cross(gridDirectionK, p) / divisor;
                                if (ks >= 0 && ks <= 1 && ls >= 0 && ls <= 1)
                                    return new Float4(corner, k, l);
                            }
                        }
                    }
                }
                return new Float4(Floor(position), 0, 1);
            }

            private Float4 GetTile(Float2 point)
            {
                Float2 position = (point - constants.center) * constants.invTileSize;
                Float4 rhomb = FindRhomb(position);
                // Half the sum of the two edge directions leads from the corner to the rhomb
                // center.
                Float2 offsetFromCenter = (GetGridDirection(rhomb.Z) + GetGridDirection(rhomb.W)) / 2;
                Float2 tileCoordinate = rhomb.XY + offsetFromCenter;
                Float2 center = tileCoordinate * constants.tileSize + constants.center;
                return new Float4(tileCoordinate.X, tileCoordinate.Y, center.X, center.Y);
            }

            private Float4 GetTileFlatColor(Float4 tile, Float2 scenePosition)
            {
                // The three draws below must stay in this order to keep each tile's result stable.
                uint seed = PcgInitializedSeed(constants.seed, tile.XY);
                float jx = PcgNextFloat(ref seed) * 2 - 1;
                float jy = PcgNextFloat(ref seed) * 2 - 1;
                float lum = (PcgNextFloat(ref seed) * 2 - 1) * constants.lightnessJitter;
                // Adding 0.5 after Floor snaps to a pixel center. With no jitter, a center of
                // (10.3, 4.8) seen from scene position (12.5, 6.5) gives an offset of (-2, -2).
                Float2 sampleOffset = Floor(tile.ZW + new Float2(jx, jy) * constants.jitterAmount) + 0.5f - scenePosition;
                Float4 color = D2D.SampleInputAtOffset(0, sampleOffset);
                // Lightness scales RGB only; alpha is passed through unchanged.
                return new Float4((1 + lum) * color.RGB, color.A);
            }
        }
    }
}
