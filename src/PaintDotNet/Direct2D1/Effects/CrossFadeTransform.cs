/*
 * Two-input pixel-shader transform that CrossFadeEffect uses, passing its Weight property through
 * as a single float constant. The weight is clamped to 0 to 1, uploaded immediately when draw info
 * exists, and uploaded again in OnSetDrawInfo so a weight set earlier still reaches the shader.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class CrossFadeTransform
        : TrivialDrawTransform
    {
        private readonly Shader shader = new Shader();

        /// <summary>
        /// Default weight before the effect supplies its own.
        /// </summary>
        private float weight = 0.5f;

        public float Weight
        {
            get => this.weight;

            set
            {
                // Out-of-range input is clamped, so 1.7 becomes 1.0 and -0.2 becomes 0.0.
                float newValue = Math.Clamp(value, 0.0f, 1.0f);

                // Comparing after clamping avoids an upload when a new value clamps to the current
                // weight.
                if (newValue != this.weight)
                {
                    this.weight = newValue;
                    TryUpdateConstants();
                }
            }
        }
        
        public CrossFadeTransform(IEffectContext effectContext)
            : base(effectContext, 2)
        {
            this.EffectContext.LoadPixelShader(this.shader);
        }

        protected override void OnSetDrawInfo()
        {
            this.DrawInfo!.SetPixelShader(shader, PixelOptions.TrivialSampling);
            this.DrawInfo!.SetInputDescription(0, Filter.MinMagMipPoint);
            this.DrawInfo!.SetInputDescription(1, Filter.MinMagMipPoint);
            TryUpdateConstants();
        }

        private void TryUpdateConstants()
        {
            // Before draw info is assigned there is nothing to upload to; OnSetDrawInfo repeats
            // the upload.
            if (this.DrawInfo is not null)
            {
                this.DrawInfo.SetPixelShaderConstantBuffer(this.weight);
            }
        }

        internal sealed class Shader
            : AutoResourcePixelShader_4_0_Level_9_1
        {
        }
    }
}
