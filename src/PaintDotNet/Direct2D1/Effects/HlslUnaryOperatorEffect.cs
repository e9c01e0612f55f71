using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <inheritdoc cref="Effects.HlslUnaryOperator"/>
    public sealed class HlslUnaryOperatorEffect
            : CustomEffect<HlslUnaryOperatorEffect.Props>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HlslUnaryOperatorEffect"/> class.
        /// </summary>
        public HlslUnaryOperatorEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HlslUnaryOperatorEffect"/> class.
        /// </summary>
        /// <param name="factory">The factory that created <paramref name="input"/>.</param>
        /// <param name="Operator">The operator to apply.</param>
        /// <param name="input">The input.</param>
        public HlslUnaryOperatorEffect(
            IDeviceEffectFactory factory,
            HlslUnaryOperator Operator,
            IDeviceImage input)
            : this(factory)
        {
            this.Properties.Operator.SetValue(ref Operator);
            this.Properties.Input.Set(input, true);
        }

        /// <summary>
        /// The properties for the <see cref="HlslUnaryOperatorEffect"/> class.
        /// </summary>
        public sealed class Props
            : CustomEffectProperties
        {
            /// <inheritdoc/>
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            /// <inheritdoc/>
            protected internal override string GetDisplayName() => "HLSL Unary Operator";

            /// <inheritdoc/>
            protected internal override string GetCategory() => EffectCategories.Hlsl;

            /// <inheritdoc/>
            protected internal override string GetAuthor() => "Paint.NET";

            /// <inheritdoc/>
            protected internal override string GetDescription() => "Applies an HLSL unary operator such as Negate or BitwiseNot.";

            /// <summary>
            /// Gets an <see cref="EffectInputAccessor"/> for the <see cref="HlslUnaryOperatorEffect"/> class's "Input" property.
            /// </summary>
            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// Gets an <see cref="EffectPropertyAccessor{T}"/> for the <see cref="HlslUnaryOperatorEffect"/> class's "Operator" property.
            /// </summary>
            public EffectPropertyAccessor<HlslUnaryOperator> Operator => CreateEnumPropertyAccessor<HlslUnaryOperator>(0);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Operator the current transform was built for; meaningful only while transform is
            /// non-null.
            /// </summary>
            private HlslUnaryOperator @operator;
            private ITransformNode? transform;

            public Impl()
            {
            }

            protected override void Dispose(bool disposing)
            {
                // The transform is owned by this instance and released with it.
                DisposableUtil.Free(ref this.transform, disposing);

                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // Negate is the default until a caller sets another operator.
                this.Properties.Operator.SetValue(HlslUnaryOperator.Negate);
                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                HlslUnaryOperator op = Properties.Operator.GetValue();

                // Rebuild only on the first render or after the operator changes; otherwise the
                // existing transform is reused.
                if (this.transform is null || op != this.@operator)
                {
                    // Release the old transform before building its replacement.
                    DisposableUtil.Free(ref this.transform);
                    this.transform = HlslUnaryOperatorTransform.Create(this.EffectContext, op);

                    // Clear the graph so the old node is not left beside the new one.
                    this.TransformGraph.Clear();
                    this.TransformGraph.AddNode(this.transform);

                    // Record the operator only once the new transform is built and in the graph.
                    this.@operator = op;
                }

                // Set the output node on every pass, whether or not the transform was rebuilt.
                this.TransformGraph.SetOutputNode(this.transform);

                base.OnPrepareForRender(changeType);
            }
        }
    }
}
