using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnOrderedDitherEffect
{
    internal readonly partial struct OrderedDitherShader
    {
        /// <summary>
        /// Each colour channel is scaled to the level count and rounded to a whole level, with the
        /// pixel's threshold from the matrix (tiled by the mask over scene positions) moving the
        /// rounding point: the thresholds lie in (-0.5, 0.5) around plain rounding, and strength scales
        /// them, so a strength of 0 rounds plainly. For example, with 4 levels a channel of 0.5 is 1.5
        /// levels, which rounds up to level 2 (0.667) under a threshold of 0.25 and down to level 1
        /// (0.333) under -0.25. Alpha is not a colour channel and keeps its value.
        /// </summary>
        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            Int2 position = (Int2)D2D.GetScenePosition().XY & this.matrixMask;
            float threshold = this.thresholds[position] * this.strength;

            Float3 levels = Hlsl.Floor((color.RGB * this.levelsMinus1) + threshold + 0.5f);
            Float3 dithered = Hlsl.Saturate(levels * this.invLevelsMinus1);

            return new Float4(dithered, color.A);
        }
    }
}
