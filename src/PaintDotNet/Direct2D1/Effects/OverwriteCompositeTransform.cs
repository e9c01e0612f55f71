/*
 * Three-input pixel-shader transform used by OverwriteCompositeEffect, whose graph wires
 * destination to input 0, source to input 1 and source mask to input 2. Every input is
 * point-sampled with trivial sampling, so the shader reads each input only at the output pixel's
 * position.
 */
using System.Buffers;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class OverwriteCompositeTransform
        : TrivialDrawTransform
    {
        private readonly Shader shader = new Shader();

        public OverwriteCompositeTransform(IEffectContext effectContext)
            : base(effectContext, 3)
        {
            this.EffectContext.LoadPixelShader(this.shader);
        }

        protected override void OnSetDrawInfo()
        {
            // Input descriptions follow the same indices the effect connects, 0 to 2.
            this.DrawInfo!.SetPixelShader(this.shader, PixelOptions.TrivialSampling);
            this.DrawInfo!.SetInputDescription(0, Filter.MinMagMipPoint);
            this.DrawInfo!.SetInputDescription(1, Filter.MinMagMipPoint);
            this.DrawInfo!.SetInputDescription(2, Filter.MinMagMipPoint);
        }

        internal sealed class Shader
            : AutoResourcePixelShader_4_0_Level_9_1
        {
        }
    }
}
