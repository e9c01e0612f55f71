/*
 * A single-input Direct2D pixel shader, built by the ComputeSharp generator, that outputs each
 * sampled pixel's components in w, y, z, z order.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [ComputeSharp.D2D1.D2DInputCountAttribute(1)]
		[ComputeSharp.D2D1.D2DInputSimpleAttribute(0)]
		[ComputeSharp.D2D1.D2DInputDescriptionAttribute(0, (ComputeSharp.D2D1.D2D1Filter)0)]
		[ComputeSharp.D2D1.D2DPixelOptionsAttribute((ComputeSharp.D2D1.D2D1PixelOptions)1)]
		[ComputeSharp.D2D1.D2DGeneratedPixelShaderDescriptorAttribute]
		internal readonly partial struct SwizzleWYZZShader : IPixelShader<SwizzleWYZZShader>
		{
			static IPixelShaderTransformImpl IPixelShader<SwizzleWYZZShader>.CreateTransform(in SwizzleWYZZShader shader)
			{
				// Passes this shader value to the shared default transform factory.
				return PixelShaderTransforms.CreateDefault<SwizzleWYZZShader>(in shader);
			}

			public Float4 Execute()
			{
				// Example: input (1, 2, 3, 4) becomes (4, 2, 3, 3); x is dropped and z fills both
				// of the last two slots.
				return D2D.GetInput(0).WYZZ;
			}
		}
    }
}
