/*
 * Pixel shader that outputs, per channel, the remainder of each input pixel divided by the
 * constant value2.
 */
using CommunityToolkit.HighPerformance;
using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslBinaryFunctionTransform
{
    internal readonly partial struct FmodInputValueShader
        : IValue2Shader<FmodInputValueShader>
    {
        /// <summary>
        /// The input is the dividend, so each result keeps the sign of that input channel.
        /// </summary>
        public Float4 Execute()
            => Hlsl.Fmod(D2D.GetInput(0), this.value2);
    }
}
