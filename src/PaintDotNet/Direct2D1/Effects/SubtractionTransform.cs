/*
 * Two-input pixel-shader transform set as the only node of SubtractionEffect's graph: input 0 is
 * the minuend and input 1 the subtrahend. Both are point-sampled with trivial sampling, so each
 * output pixel uses only the same-position input pixels.
 */
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class SubtractionTransform
        : TrivialDrawTransform
    {
        private readonly Shader shader = new Shader();

        public SubtractionTransform(IEffectContext effectContext)
            : base(effectContext, 2)
        {
            this.EffectContext.LoadPixelShader(this.shader);
        }

        protected override void OnSetDrawInfo()
        {
            this.DrawInfo!.SetPixelShader(this.shader, PixelOptions.TrivialSampling);
            this.DrawInfo!.SetInputDescription(0, Filter.MinMagMipPoint);
            this.DrawInfo!.SetInputDescription(1, Filter.MinMagMipPoint);
            base.OnSetDrawInfo();
        }

        internal sealed class Shader
            : AutoResourcePixelShader_4_0_Level_9_1
        {
        }
    }
}
