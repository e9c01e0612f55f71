using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearDownDrawTransform
    {
        // This shader is used when there are NO rotation transforms involved, and
        // the scale transform requires the buffer to be upscaled
        internal readonly partial struct ScaleOnlyHardBorderShader : ID2D1PixelShader
        {
            /// <summary>
            /// Runs once per output pixel. The position goes through three steps in a fixed order:
            /// scene to upscaled sample space, then to a linear sample position, then through the
            /// border rule that reads the input.
            /// </summary>
            public Float4 Execute()
            {
                // The scene position is needed here, so this shader depends on Direct2D supplying
                // it.
                var scaled = transformConstants.TransformSceneToSamplePosition(D2D.GetScenePosition().XY);
                var linearSamplePos = linearDownConstants.GetLinearSamplePos(scaled);
                return borderConstants.GetSample(linearSamplePos);
            }
        }
    }
}
