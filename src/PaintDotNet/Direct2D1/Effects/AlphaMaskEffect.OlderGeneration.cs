using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class AlphaMaskEffect
        : CustomEffect<AlphaMaskEffect.Props, AlphaMaskEffect.Impl>
    {
        /// <summary>
        /// Specifies the properties of the effect.
        /// </summary>
        public sealed class Props
            : CustomEffectProperties
        {
            public EffectInputAccessor Destination => this.CreateInputAccessor(0);

            public EffectInputAccessor Mask => this.CreateInputAccessor(1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlphaMaskEffect"/> class.
        /// </summary>
        /// <param name="factory">The effect factory that is being used to create the effect.</param>
        public AlphaMaskEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Implements the graph that represents the effect.
        /// </summary>
        public sealed class Impl
            : CustomEffectImpl<Props>
        {
            private AlphaMaskTransform? transform;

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
                this.transform = new AlphaMaskTransform(this.EffectContext);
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

                // Effect input 0 (Destination) feeds transform input 0 and effect input 1 (Mask)
                // feeds input 1. These indices must match the accessor indices in Props.
                base.TransformGraph.ConnectToEffectInput(0, this.transform!, 0);
                base.TransformGraph.ConnectToEffectInput(1, this.transform!, 1);

                // The single transform node is also the graph's output, so nothing else runs after
                // the mask.
                base.TransformGraph.SetOutputNode(this.transform!);

                base.OnPrepareForRender(changeType);
            }
        }
    }
}
