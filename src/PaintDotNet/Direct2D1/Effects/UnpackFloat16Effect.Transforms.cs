namespace PaintDotNet.Direct2D1.Effects;

public sealed partial class UnpackFloat16Effect
{
    internal readonly partial struct UnpackLowShader
    {
        /// <summary>
        /// A simple input read at the output pixel's own position: the default one-to-one mapping.
        /// </summary>
        public static IPixelShaderTransformImpl CreateTransform(in UnpackLowShader shader) =>
            PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct UnpackHighShader
    {
        public static IPixelShaderTransformImpl CreateTransform(in UnpackHighShader shader) =>
            PixelShaderTransforms.CreateDefault(in shader);
    }
}
