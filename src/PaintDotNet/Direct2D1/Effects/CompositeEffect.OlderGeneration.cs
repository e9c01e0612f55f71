/*
 * Wraps the composite effect, where input 0 is the destination and the sources follow it, combined
 * according to the Mode enum at property slot 0.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Composites a destination image with one or more source images.
    /// </summary>
    /// <remarks>
    /// <see href="https://docs.microsoft.com/en-us/windows/win32/direct2d/composite"/>
    /// </remarks>
    internal sealed class CompositeEffect
        : Direct2DEffect<CompositeEffect.Props>
    {
        public CompositeEffect(
            IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Composite;

            public EffectInputAccessor Destination => CreateInputAccessor(0);

            /// <summary>
            /// Source indices are shifted one past the destination, so Source(0) is input 1 and
            /// Source(2) is input 3.
            /// </summary>
            public EffectInputAccessor Source(int index) => CreateInputAccessor(index + 1);

            public EffectPropertyAccessor<CompositeMode> Mode => CreateEnumPropertyAccessor<CompositeMode>(0);
        }
    }
}
