/*
 * Single-input pixel-shader transform whose shader receives a float color as its constant buffer.
 * The color may be set before or after draw info is assigned: a change is uploaded at once when
 * draw info exists, and OnSetDrawInfo uploads the current color when it arrives, so neither order
 * loses the value.
 */
using System.Buffers;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed unsafe class AlphaMaskedFloodTransform
        : TrivialDrawTransform
    {
        private readonly Shader shader = new Shader();

        /// <summary>
        /// Starts transparent until a caller sets a color.
        /// </summary>
        private ColorPrgba128Float color = ColorPrgba128Float.Transparent;

        public ColorPrgba128Float Color
        {
            get => this.color;

            set
            {
                // Setting an equal color skips the constant-buffer upload.
                if (value != this.color)
                {
                    this.color = value;
                    TryUpdateConstants();
                }
            }
        }

        public AlphaMaskedFloodTransform(IEffectContext effectContext)
            : base(effectContext, 1)
        {
            this.EffectContext.LoadPixelShader(this.shader);
        }

        protected override void OnSetDrawInfo()
        {
            this.DrawInfo.SetPixelShader(this.shader, PixelOptions.TrivialSampling);
            this.DrawInfo.SetInputDescription(0, Filter.MinMagMipPoint);
            // Uploads a color that was set before draw info existed.
            TryUpdateConstants();
        }

        private void TryUpdateConstants()
        {
            // Without draw info there is nowhere to upload; OnSetDrawInfo calls this again later.
            if (this.DrawInfo is not null)
            {
                this.DrawInfo.SetPixelShaderConstantBuffer(this.Color);
            }
        }

        internal sealed class Shader
            : AutoResourcePixelShader_4_0_Level_9_1
        {
        }
    }
}
