/*
 * Defines a source effect that has no inputs and draws nothing. The implementation registers
 * itself as the only node of its transform graph. It answers every rectangle query with an empty
 * rectangle. The properties class creates that implementation and supplies the name, category,
 * author and description.
 */
using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class EmptyEffect
        : CustomEffect<EmptyEffect.Props>
    {
        public EmptyEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            protected internal override string GetDisplayName()
            {
                return "Empty";
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Source;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "Produces no output.";
            }
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
            , IDrawTransform
        {
            /// <summary>
            /// With zero inputs the effect acts as a source, so the rectangle mapping methods have
            /// no input rectangles to read or fill.
            /// </summary>
            public int InputCount => 0;

            protected override void OnInitialize()
            {
                // The implementation is its own draw transform, so it installs itself as the whole
                // graph before the base initialization runs.
                this.TransformGraph.SetSingleTransformNode(this);
                base.OnInitialize();
            }

            /// <summary>
            /// The draw info is ignored because the effect never draws any pixels.
            /// </summary>
            public void SetDrawInfo(IDrawInfo drawInfo)
            {
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // Any inputs are ignored; the output is always the zero rectangle with no opaque
                // region.
                outputRect = RectInt32.Zero;
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // An invalidated region never reaches the output, since the output is always
                // empty.
                invalidOutputRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
            }
        }
    }
}
