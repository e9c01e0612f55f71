using ComputeSharp;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Base of the transforms that apply one HLSL operator or intrinsic per pixel. Each operand is
/// either an image (an input of the shader) or a constant (a field of the shader). For every
/// combination a separate shader is compiled, named after its operands (AddInputValueShader:
/// operand 1 an image, operand 2 a constant); the IValue*Shader interfaces let the generic
/// transforms below build such a shader from its constants without knowing its type.
/// </summary>
internal abstract partial class HlslTransform
{
    private protected HlslTransform()
    {
    }

    /// <summary>
    /// A shader whose first operand is a constant.
    /// </summary>
    internal interface IValue1Shader<TShader>
        : IPixelShader<TShader>
        where TShader : unmanaged, IValue1Shader<TShader>
    {
        static abstract TShader Create(Float4 value1);
    }

    /// <summary>
    /// A shader whose second operand is a constant.
    /// </summary>
    internal interface IValue2Shader<TShader>
        : IPixelShader<TShader>
        where TShader : unmanaged, IValue2Shader<TShader>
    {
        static abstract TShader Create(Float4 value2);
    }

    /// <summary>
    /// A shader whose third operand is a constant.
    /// </summary>
    internal interface IValue3Shader<TShader>
        : IPixelShader<TShader>
        where TShader : unmanaged, IValue3Shader<TShader>
    {
        static abstract TShader Create(Float4 value3);
    }

    internal interface IValue1Value2Shader<TShader>
        : IPixelShader<TShader>
        where TShader : unmanaged, IValue1Value2Shader<TShader>
    {
        static abstract TShader Create(Float4 value1, Float4 value2);
    }

    internal interface IValue1Value3Shader<TShader>
        : IPixelShader<TShader>
        where TShader : unmanaged, IValue1Value3Shader<TShader>
    {
        static abstract TShader Create(Float4 value1, Float4 value3);
    }

    internal interface IValue2Value3Shader<TShader>
        : IPixelShader<TShader>
        where TShader : unmanaged, IValue2Value3Shader<TShader>
    {
        static abstract TShader Create(Float4 value2, Float4 value3);
    }

    internal interface IValue1Value2Value3Shader<TShader>
        : IPixelShader<TShader>
        where TShader : unmanaged, IValue1Value2Value3Shader<TShader>
    {
        static abstract TShader Create(Float4 value1, Float4 value2, Float4 value3);
    }

    private protected static Float4 ToFloat4(Vector4Float value)
    {
        return new Float4(value.X, value.Y, value.Z, value.W);
    }

    /// <summary>
    /// Feeds one image operand into the shader input it fills: from another transform of the
    /// graph when one is given, otherwise from the effect input at inputIndex.
    /// </summary>
    private protected static void ConnectInput(
        ITransformGraph transformGraph,
        ITransformNode? inputTransform,
        int? inputIndex,
        ITransformNode node,
        int nodeInputIndex)
    {
        if (inputTransform is not null)
        {
            transformGraph.ConnectNode(inputTransform, node, nodeInputIndex);
        }
        else if (inputIndex.HasValue)
        {
            transformGraph.ConnectToEffectInput(inputIndex.Value, node, nodeInputIndex);
        }
        else
        {
            throw new ArgumentException("an input operand needs a transform or an effect input index");
        }
    }

    /// <summary>
    /// The parameter kinds are fixed by the shader the transform was made for, so SetParameters
    /// only accepts the same kinds again.
    /// </summary>
    private protected static void VerifyParameter(HlslEffectParameter expected, HlslEffectParameter actual, string paramName)
    {
        if (actual != expected)
        {
            throw new ArgumentException($"this transform takes {expected} for this operand, not {actual}", paramName);
        }
    }

    /// <summary>
    /// Operand 1 and operand 2 are both images: shader inputs 0 and 1.
    /// </summary>
    internal sealed class Input1Input2Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslBinaryTransform
        where TShader : unmanaged, IPixelShader<TShader>
    {
        public Input1Input2Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Input;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Input;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            ConnectInput(transformGraph, input1Transform, input1Index, this, 0);
            ConnectInput(transformGraph, input2Transform, input2Index, this, 1);
        }
    }

    /// <summary>
    /// Operand 1 is an image (shader input 0), operand 2 a constant.
    /// </summary>
    internal sealed class Input1Value2Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslBinaryTransform
        where TShader : unmanaged, IValue2Shader<TShader>
    {
        public Input1Value2Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Input;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Value;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            ConnectInput(transformGraph, input1Transform, input1Index, this, 0);
            SetConstants(TShader.Create(ToFloat4(value2)));
        }
    }

    /// <summary>
    /// Operand 1 is a constant, operand 2 an image (shader input 0: inputs count images only).
    /// </summary>
    internal sealed class Value1Input2Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslBinaryTransform
        where TShader : unmanaged, IValue1Shader<TShader>
    {
        public Value1Input2Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Input;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            SetConstants(TShader.Create(ToFloat4(value1)));
            ConnectInput(transformGraph, input2Transform, input2Index, this, 0);
        }
    }

    /// <summary>
    /// Both operands are constants: the shader has no inputs and gives the same colour everywhere.
    /// </summary>
    internal sealed class Value1Value2Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslBinaryTransform
        where TShader : unmanaged, IValue1Value2Shader<TShader>
    {
        public Value1Value2Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Value;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            SetConstants(TShader.Create(ToFloat4(value1), ToFloat4(value2)));
        }
    }
}
