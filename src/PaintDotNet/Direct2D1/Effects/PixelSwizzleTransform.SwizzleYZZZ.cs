/*
 * A single-input Direct2D pixel shader, built by the ComputeSharp generator, that moves each
 * pixel's y into x and copies z into the other three components.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [ComputeSharp.D2D1.D2DInputCountAttribute(1)]
		[ComputeSharp.D2D1.D2DInputSimpleAttribute(0)]
		[ComputeSharp.D2D1.D2DInputDescriptionAttribute(0, 0)]
		[ComputeSharp.D2D1.D2DPixelOptionsAttribute((ComputeSharp.D2D1.D2D1PixelOptions)1)]
		[ComputeSharp.D2D1.D2DGeneratedPixelShaderDescriptorAttribute]
		internal readonly partial struct SwizzleYZZZShader : IPixelShader<SwizzleYZZZShader>
		{
			static IPixelShaderTransformImpl IPixelShader<SwizzleYZZZShader>.CreateTransform(in SwizzleYZZZShader shader)
			{
				// Passes this shader value to the shared default transform factory.
				return PixelShaderTransforms.CreateDefault<SwizzleYZZZShader>(in shader);
			}

			public Float4 Execute()
			{
				// Example: input (1, 2, 3, 4) becomes (2, 3, 3, 3); x and w are discarded.
				return D2D.GetInput(0).YZZZ;
			}
		}
    }
}
