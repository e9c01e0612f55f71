using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Applies an HLSL binary operator (Add, Subtract, Multiply, Divide...) per pixel. Each operand is
/// either an image input (Input1, Input2) or a constant (Value1, Value2), as Parameter1 and
/// Parameter2 say; the shader is chosen by the operator and the two kinds.
/// </summary>
public sealed class HlslBinaryOperatorEffect
    : CustomEffect<HlslBinaryOperatorEffect.Props>
{
    public HlslBinaryOperatorEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// input1 (operator) value2: the first operand is the image, the second the constant.
    /// </summary>
    public HlslBinaryOperatorEffect(
        IDeviceEffectFactory factory,
        IDeviceImage input1,
        HlslBinaryOperator @operator,
        Vector4Float value2)
        : this(factory)
    {
        this.Properties.Input1.Set(input1);
        this.Properties.Operator.SetValue(@operator);
        this.Properties.Parameter1.SetValue(HlslEffectParameter.Input);
        this.Properties.Parameter2.SetValue(HlslEffectParameter.Value);
        this.Properties.Value2.SetValue(value2);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();
        protected internal override string GetDisplayName() => "HLSL Binary Operator";
        protected internal override string GetCategory() => EffectCategories.Hlsl;
        protected internal override string GetDescription() => "Applies an HLSL binary operator such as Add, Subtract, Multiply or Divide.";

        public EffectInputAccessor Input1 => CreateInputAccessor(0);

        public EffectInputAccessor Input2 => CreateInputAccessor(1);

        public EffectPropertyAccessor<HlslBinaryOperator> Operator => CreateEnumPropertyAccessor<HlslBinaryOperator>(0);

        public EffectPropertyAccessor<HlslEffectParameter> Parameter1 => CreateEnumPropertyAccessor<HlslEffectParameter>(1);

        public EffectPropertyAccessor<HlslEffectParameter> Parameter2 => CreateEnumPropertyAccessor<HlslEffectParameter>(2);

        public EffectPropertyAccessor<Vector4Float> Value1 => CreateVector4FloatPropertyAccessor(3);

        public EffectPropertyAccessor<Vector4Float> Value2 => CreateVector4FloatPropertyAccessor(4);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private HlslBinaryOperator @operator;
        private IHlslBinaryTransform? transform;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Defaults: Add over two image inputs with zero constants.
            this.Properties.Operator.SetValue(HlslBinaryOperator.Add);
            this.Properties.Parameter1.SetValue(HlslEffectParameter.Input);
            this.Properties.Parameter2.SetValue(HlslEffectParameter.Input);
            this.Properties.Value1.SetValue(Vector4Float.Zero);
            this.Properties.Value2.SetValue(Vector4Float.Zero);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            HlslBinaryOperator op = this.Properties.Operator.GetValue();
            HlslEffectParameter parameter1 = this.Properties.Parameter1.GetValue();
            HlslEffectParameter parameter2 = this.Properties.Parameter2.GetValue();
            Vector4Float value1 = this.Properties.Value1.GetValue();
            Vector4Float value2 = this.Properties.Value2.GetValue();

            // A new shader is needed only when the operator or an operand's kind changes; new
            // constants alone go through SetParameters.
            if (this.transform is null || op != this.@operator || parameter1 != this.transform.Parameter1 || parameter2 != this.transform.Parameter2)
            {
                DisposableUtil.Free(ref this.transform);
                this.transform = HlslBinaryOperatorTransform.Create(this.EffectContext, op, parameter1, parameter2);

                this.TransformGraph.Clear();
                this.TransformGraph.AddNode(this.transform);
                this.@operator = op;
            }

            // Image operands come from effect inputs 0 and 1 (Input1, Input2).
            this.transform.SetParameters(
                this.TransformGraph,
                parameter1, null!, 0, value1,
                parameter2, null!, 1, value2);
            this.TransformGraph.SetOutputNode(this.transform);

            base.OnPrepareForRender(changeType);
        }
    }
}
