/*
 * Thresholds one image against a constant. Each output channel is 1 where value2's channel is at
 * least the input pixel's channel, and 0 otherwise. Instances come from the static Create, which
 * stores value2 for Execute to read.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using static ComputeSharp.D2D1.D2D;
using static ComputeSharp.Hlsl;

#pragma warning disable IDE0065, CS0465

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryFunctionTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor, AutoConstructor]
        internal readonly partial struct StepInputValueShader
            : IValue2Shader<StepInputValueShader>
        {
            private readonly Float4 value2;

            /// <inheritdoc/>
            static StepInputValueShader IValue2Shader<StepInputValueShader>.Create(Float4 value2)
            {
                return new(value2);
            }

            static IPixelShaderTransformImpl IPixelShader<StepInputValueShader>.CreateTransform(in StepInputValueShader shader)
            {
                return PixelShaderTransforms.CreateDefault<StepInputValueShader>(in shader);
            }

            /// <inheritdoc/>
            public Float4 Execute()
            {
                // Here the input pixel is the threshold and value2 is the tested value. For
                // example, an input channel of 0.6 with value2 0.5 gives 0.
                return Step(GetInput(0), value2);
            }
        }
    }
}
