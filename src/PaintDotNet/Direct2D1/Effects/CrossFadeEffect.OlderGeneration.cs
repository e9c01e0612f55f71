using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class CrossFadeEffect
        : CustomEffect<CrossFadeEffect.Props, CrossFadeEffect.Impl>
    {
        /// <summary>
        /// Specifies the properties of the effect.
        /// </summary>
        public sealed class Props
            : CustomEffectProperties
        {
            public EffectInputAccessor Destination => this.CreateInputAccessor(0);

            public EffectInputAccessor Source => this.CreateInputAccessor(1);

            public EffectPropertyAccessor<float> Weight => this.CreatePropertyAccessor<float>(0, FloatPropertyConverter.Instance);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossFadeEffect"/> class.
        /// </summary>
        /// <param name="factory">The effect factory that is being used to create the effect.</param>
        public CrossFadeEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Implements the graph that represents the effect.
        /// </summary>
        public sealed class Impl
            : CustomEffectImpl<Props>
        {
            private CrossFadeTransform? transform;

            /// <summary>
            /// Initializes a new instance of the <see cref="Impl"/> class.
            /// </summary>
            public Impl()
            {
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.transform, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// Called once to allow the effect to initialize itself after it is created.
            /// </summary>
            protected override void OnInitialize()
            {
                // OnPrepareForRender dereferences the transform with '!', so it relies on
                // OnInitialize having run first.
                this.transform = new CrossFadeTransform(this.EffectContext);
                base.OnInitialize();
            }

            /// <summary>
            /// Called when the effect should set up the nodes in its transform graph.
            /// </summary>
            /// <param name="changeType">The change that triggered this.</param>
            protected override void OnPrepareForRender(ChangeType changeType)
            {
                // The graph is rebuilt on every prepare, and clearing first keeps the node from
                // being added twice.
                base.TransformGraph.Clear();

                base.TransformGraph.AddNode(this.transform!);

                // Destination goes to transform input 0 and Source to input 1, matching the
                // accessor indices in Props.
                base.TransformGraph.ConnectToEffectInput(0, this.transform!, 0);
                base.TransformGraph.ConnectToEffectInput(1, this.transform!, 1);

                base.TransformGraph.SetOutputNode(this.transform!);

                // Weight is copied only here, so a property change reaches the shader when the
                // graph is next prepared. The transform clamps it to the range 0 to 1.
                this.transform!.Weight = base.Properties.Weight.GetValue();

                base.OnPrepareForRender(changeType);
            }
        }
    }
}
