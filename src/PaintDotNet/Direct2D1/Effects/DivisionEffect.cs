using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Performs pixel-wise division.
    /// </summary>
    internal sealed class DivisionEffect
        : CustomEffect<DivisionEffect.Props, DivisionEffect.Impl>
    {
        /// <summary>
        /// Specifies the properties of the effect.
        /// </summary>
        public sealed class Props
            : CustomEffectProperties
        {
            public EffectInputAccessor Numerator => this.CreateInputAccessor(0);

            public EffectInputAccessor Denominator => this.CreateInputAccessor(1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DivisionEffect"/> class.
        /// </summary>
        /// <param name="factory">The effect factory that is being used to create the effect.</param>
        public DivisionEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Implements the graph that represents the effect.
        /// </summary>
        public sealed class Impl
            : CustomEffectImpl<Props>
        {
            private DivisionTransform? transform;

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
                // The transform is created and installed once, rather than the graph being rebuilt
                // on each prepare.
                this.transform = new DivisionTransform(this.EffectContext);
                // A single transform node connects effect input i to transform input i, so
                // Numerator is input 0 and Denominator is input 1.
                base.TransformGraph.SetSingleTransformNode(this.transform);
                base.OnInitialize();
            }
        }
    }
}
