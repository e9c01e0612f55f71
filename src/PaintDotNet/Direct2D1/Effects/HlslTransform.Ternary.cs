/*
 * Holds eight transforms, one for each image-or-constant pattern of a ternary function's three
 * operands. Each one reports its fixed kinds through Parameter1 to Parameter3. Its SetParameters
 * checks the caller's kinds against those properties before doing any other work. It then connects
 * only the image operands to this node's inputs, in increasing input slots with no gaps. The
 * constant operands are converted with ToFloat4 and passed, in operand order, to the static Create
 * that the TShader constraint requires, and the resulting shader goes to SetConstants. For an
 * image operand the value argument is ignored, and for a constant operand the node and index
 * arguments are ignored.
 */
using ComputeSharp;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslTransform
{
    /// <summary>
    /// Operand 1 an image, operand 2 an image, operand 3 an image.
    /// Image operands fill the shader's inputs in operand order.
    /// </summary>
    internal sealed class Input1Input2Input3Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslTernaryTransform
        where TShader : unmanaged, IPixelShader<TShader>
    {
        /// <summary>
        /// Does nothing beyond the base constructor. Graph links, and constants in the other
        /// classes, are made only when SetParameters runs.
        /// </summary>
        public Input1Input2Input3Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        /// <summary>
        /// These fixed kinds match the flags Create switched on to choose this class. SetParameters
        /// compares the caller's kinds against them.
        /// </summary>
        public HlslEffectParameter Parameter1 => HlslEffectParameter.Input;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Input;

        public HlslEffectParameter Parameter3 => HlslEffectParameter.Input;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2,
            HlslEffectParameter parameter3,
            ITransformNode input3Transform,
            int? input3Index,
            Vector4Float value3)
        {
            // All three kind checks come before any ConnectInput call, so the graph is wired only
            // once every check has returned.
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            VerifyParameter(this.Parameter3, parameter3, nameof(parameter3));
            // Operands 1, 2 and 3 go to inputs 0, 1 and 2. Value1 to value3 are never read,
            // because no operand here is a constant.
            ConnectInput(transformGraph, input1Transform, input1Index, this, 0);
            ConnectInput(transformGraph, input2Transform, input2Index, this, 1);
            ConnectInput(transformGraph, input3Transform, input3Index, this, 2);
        }
    }

    /// <summary>
    /// Operand 1 an image, operand 2 an image, operand 3 a constant.
    /// Image operands fill the shader's inputs in operand order.
    /// </summary>
    internal sealed class Input1Input2Value3Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslTernaryTransform
        where TShader : unmanaged, IValue3Shader<TShader>
    {
        public Input1Input2Value3Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Input;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Input;

        /// <summary>
        /// Operand 3 is the constant here, so SetParameters reads value3 and ignores
        /// input3Transform and input3Index.
        /// </summary>
        public HlslEffectParameter Parameter3 => HlslEffectParameter.Value;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2,
            HlslEffectParameter parameter3,
            ITransformNode input3Transform,
            int? input3Index,
            Vector4Float value3)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            VerifyParameter(this.Parameter3, parameter3, nameof(parameter3));
            ConnectInput(transformGraph, input1Transform, input1Index, this, 0);
            ConnectInput(transformGraph, input2Transform, input2Index, this, 1);
            // value3 is the only constant passed to Create. For FaceForward this builds
            // FaceForwardInputInputValueShader, whose Execute reads inputs 0 and 1 together with
            // the stored value.
            SetConstants(TShader.Create(ToFloat4(value3)));
        }
    }

    /// <summary>
    /// Operand 1 an image, operand 2 a constant, operand 3 an image.
    /// Image operands fill the shader's inputs in operand order.
    /// </summary>
    internal sealed class Input1Value2Input3Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslTernaryTransform
        where TShader : unmanaged, IValue2Shader<TShader>
    {
        public Input1Value2Input3Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Input;

        /// <summary>
        /// Operand 2 is a constant, so it takes no input slot, and operand 3 shifts down to input
        /// 1.
        /// </summary>
        public HlslEffectParameter Parameter2 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter3 => HlslEffectParameter.Input;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2,
            HlslEffectParameter parameter3,
            ITransformNode input3Transform,
            int? input3Index,
            Vector4Float value3)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            VerifyParameter(this.Parameter3, parameter3, nameof(parameter3));
            ConnectInput(transformGraph, input1Transform, input1Index, this, 0);
            // The target is input 1, not 2, because the shader has only two inputs and the
            // constant operand 2 sits between the two images.
            ConnectInput(transformGraph, input3Transform, input3Index, this, 1);
            // Only value2 is read. Value1 and value3 are ignored because those operands arrive as
            // images.
            SetConstants(TShader.Create(ToFloat4(value2)));
        }
    }

    /// <summary>
    /// Operand 1 an image, operand 2 a constant, operand 3 a constant.
    /// Image operands fill the shader's inputs in operand order.
    /// </summary>
    internal sealed class Input1Value2Value3Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslTernaryTransform
        where TShader : unmanaged, IValue2Value3Shader<TShader>
    {
        public Input1Value2Value3Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Input;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter3 => HlslEffectParameter.Value;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2,
            HlslEffectParameter parameter3,
            ITransformNode input3Transform,
            int? input3Index,
            Vector4Float value3)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            VerifyParameter(this.Parameter3, parameter3, nameof(parameter3));
            // The single image operand takes input 0. Neither input2Transform nor input3Transform
            // is connected.
            ConnectInput(transformGraph, input1Transform, input1Index, this, 0);
            // The two constants go to Create in operand order, value2 and then value3, which is
            // the two-argument Create required by IValue2Value3Shader.
            SetConstants(TShader.Create(ToFloat4(value2), ToFloat4(value3)));
        }
    }

    /// <summary>
    /// Operand 1 a constant, operand 2 an image, operand 3 an image.
    /// Image operands fill the shader's inputs in operand order.
    /// </summary>
    internal sealed class Value1Input2Input3Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslTernaryTransform
        where TShader : unmanaged, IValue1Shader<TShader>
    {
        public Value1Input2Input3Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Input;

        public HlslEffectParameter Parameter3 => HlslEffectParameter.Input;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2,
            HlslEffectParameter parameter3,
            ITransformNode input3Transform,
            int? input3Index,
            Vector4Float value3)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            VerifyParameter(this.Parameter3, parameter3, nameof(parameter3));
            // With operand 1 a constant, operand 2 takes input 0 and operand 3 takes input 1. Each
            // image operand's slot is its position among the image operands, not its operand
            // number minus one.
            ConnectInput(transformGraph, input2Transform, input2Index, this, 0);
            ConnectInput(transformGraph, input3Transform, input3Index, this, 1);
            // Only value1 is read. The shader then stores one constant and reads two inputs.
            SetConstants(TShader.Create(ToFloat4(value1)));
        }
    }

    /// <summary>
    /// Operand 1 a constant, operand 2 an image, operand 3 a constant.
    /// Image operands fill the shader's inputs in operand order.
    /// </summary>
    internal sealed class Value1Input2Value3Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslTernaryTransform
        where TShader : unmanaged, IValue1Value3Shader<TShader>
    {
        public Value1Input2Value3Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Input;

        public HlslEffectParameter Parameter3 => HlslEffectParameter.Value;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2,
            HlslEffectParameter parameter3,
            ITransformNode input3Transform,
            int? input3Index,
            Vector4Float value3)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            VerifyParameter(this.Parameter3, parameter3, nameof(parameter3));
            // Operand 2 is the only image, so it becomes input 0, and input1Transform and
            // input3Transform are ignored.
            ConnectInput(transformGraph, input2Transform, input2Index, this, 0);
            // The constants skip operand 2 and reach Create as value1 and then value3, matching
            // the IValue1Value3Shader constraint.
            SetConstants(TShader.Create(ToFloat4(value1), ToFloat4(value3)));
        }
    }

    /// <summary>
    /// Operand 1 a constant, operand 2 a constant, operand 3 an image.
    /// Image operands fill the shader's inputs in operand order.
    /// </summary>
    internal sealed class Value1Value2Input3Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslTernaryTransform
        where TShader : unmanaged, IValue1Value2Shader<TShader>
    {
        public Value1Value2Input3Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter3 => HlslEffectParameter.Input;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2,
            HlslEffectParameter parameter3,
            ITransformNode input3Transform,
            int? input3Index,
            Vector4Float value3)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            VerifyParameter(this.Parameter3, parameter3, nameof(parameter3));
            // Operand 3 takes input 0, the only input slot, because operands 1 and 2 are
            // constants.
            ConnectInput(transformGraph, input3Transform, input3Index, this, 0);
            // value1 and value2 go to Create in that order, and value3 is ignored.
            SetConstants(TShader.Create(ToFloat4(value1), ToFloat4(value2)));
        }
    }

    /// <summary>
    /// Operand 1 a constant, operand 2 a constant, operand 3 a constant.
    /// Image operands fill the shader's inputs in operand order.
    /// </summary>
    internal sealed class Value1Value2Value3Transform<TShader>
        : PixelShaderTransformBase<TShader>,
          IHlslTernaryTransform
        where TShader : unmanaged, IValue1Value2Value3Shader<TShader>
    {
        public Value1Value2Value3Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public HlslEffectParameter Parameter1 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter2 => HlslEffectParameter.Value;

        public HlslEffectParameter Parameter3 => HlslEffectParameter.Value;

        public void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2,
            HlslEffectParameter parameter3,
            ITransformNode input3Transform,
            int? input3Index,
            Vector4Float value3)
        {
            VerifyParameter(this.Parameter1, parameter1, nameof(parameter1));
            VerifyParameter(this.Parameter2, parameter2, nameof(parameter2));
            VerifyParameter(this.Parameter3, parameter3, nameof(parameter3));
            // No ConnectInput call is made here. The three nodes and indices are ignored, and all
            // three constants go to Create in operand order.
            SetConstants(TShader.Create(ToFloat4(value1), ToFloat4(value2), ToFloat4(value3)));
        }
    }
}
