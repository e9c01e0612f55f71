/*
 * Two-input pixel-shader transform used as the single node of AlphaMaskEffect's graph; its shader
 * reads both inputs with point filtering and trivial sampling.
 */
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class AlphaMaskTransform
        : TrivialDrawTransform
    {
        private readonly Shader shader = new Shader();

        public AlphaMaskTransform(IEffectContext effectContext)
            : base(effectContext, 2)
        {
            // Shader must be loaded into the context before OnSetDrawInfo refers to it.
            this.EffectContext.LoadPixelShader(this.shader);
        }

        protected override void OnSetDrawInfo()
        {
            this.DrawInfo!.SetPixelShader(this.shader, PixelOptions.TrivialSampling);
            this.DrawInfo!.SetInputDescription(0, Filter.MinMagMipPoint);
            this.DrawInfo!.SetInputDescription(1, Filter.MinMagMipPoint);
        }

        internal sealed class Shader
            : AutoResourcePixelShader_4_0_Level_9_1
        {
        }
    }
}
