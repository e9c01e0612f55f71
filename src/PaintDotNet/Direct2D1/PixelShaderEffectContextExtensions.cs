using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;

namespace PaintDotNet.Direct2D1
{
    internal static class PixelShaderEffectContextExtensions
    {
        /// <summary>
        /// Loads a ComputeSharp shader's bytecode under the GUID of its type, the ID that
        /// SetPixelShader&lt;TShader&gt; selects. A shader already loaded in this context is not
        /// loaded again.
        /// </summary>
        internal static void LoadPixelShader<TShader>(this IDeviceEffectContext effectContext)
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            ShaderID shaderID = typeof(TShader).GUID;

            if (!effectContext.IsShaderLoaded(in shaderID))
            {
                effectContext.LoadPixelShader(in shaderID, TShader.HlslBytecode.Span);
            }
        }
    }
}
