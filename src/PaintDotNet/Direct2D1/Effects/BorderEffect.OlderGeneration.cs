/*
 * Wraps the border effect: one input, with the edge modes for the horizontal and vertical axes as
 * enum properties at slots 0 and 1.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Repeats or mirrors the edges of an input image.
    /// </summary>
    /// <remarks>
    /// <see href="https://docs.microsoft.com/en-us/windows/win32/direct2d/border"/>
    /// </remarks>
    internal sealed class BorderEffect
        : Direct2DEffect<BorderEffect.Props>
    {
        public BorderEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Border;

            public EffectInputAccessor Input => CreateInputAccessor(0);
            /// <summary>
            /// The two axes are separate properties, so each can be given its own BorderEdgeMode.
            /// </summary>
            public EffectPropertyAccessor<BorderEdgeMode> EdgeModeX => CreateEnumPropertyAccessor<BorderEdgeMode>(0);
            public EffectPropertyAccessor<BorderEdgeMode> EdgeModeY => CreateEnumPropertyAccessor<BorderEdgeMode>(1);
        }
    }
}
