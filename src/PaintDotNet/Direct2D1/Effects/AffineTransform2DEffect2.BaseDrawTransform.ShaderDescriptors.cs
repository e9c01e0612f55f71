using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal abstract partial class BaseDrawTransform
    {
        /// <summary>
        /// Describes a shader for <see cref="SetPixelShader(in ShaderID, System.ReadOnlySpan{byte}, System.ReadOnlySpan{byte}, TextureFilter)"/>:
        /// the GUID of its type as the ID (as LoadPixelShader&lt;TShader&gt; does), its bytecode,
        /// its constant buffer, and the filter for input 0, which is the one the shader declares
        /// (hard-border shaders ask for point sampling) or else this transform's <see cref="Filter"/>.
        /// </summary>
        protected ShaderDescriptor GetPixelShaderDescriptor<TShader>(in TShader shader)
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            TShader copy = shader;
            TextureFilter filter = this.Filter;

            foreach (D2D1InputDescription description in TShader.InputDescriptions.Span)
            {
                if (description.Index == 0)
                {
                    filter = (TextureFilter)description.Filter;
                }
            }

            return new ShaderDescriptor(
                typeof(TShader).GUID,
                TShader.HlslBytecode,
                D2D1PixelShader.GetConstantBuffer(ref copy),
                filter);
        }
    }
}
