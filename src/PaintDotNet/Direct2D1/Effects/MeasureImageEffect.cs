using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Passes its input through unchanged and records the input's rectangles as Direct2D maps them
    /// through it: the image bounds and the opaque sub-rectangle. Asking the device context for the
    /// effect's bounds (GetImageLocalBounds) fills OutputRect and OutputOpaqueSubRect, which are
    /// read afterwards (see DeviceContextExtensions.GetImageLocalMeasurements).
    /// </summary>
    public sealed class MeasureImageEffect
        : CustomEffect<MeasureImageEffect.Props>
    {
        public MeasureImageEffect(IDeviceEffectFactory factory)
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
                return "Measure Image";
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Analysis;
            }

            protected internal override string GetDescription()
            {
                return "Passes the input through and records its bounds and opaque sub-rectangle.";
            }

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// The input's bounds, as of the last time Direct2D mapped them through the effect.
            /// </summary>
            public EffectPropertyAccessor<RectInt32> OutputRect => CreateValueAsBlobPropertyAccessor<RectInt32>(0);

            /// <summary>
            /// The input's opaque sub-rectangle, as of the last time Direct2D mapped it through the
            /// effect.
            /// </summary>
            public EffectPropertyAccessor<RectInt32> OutputOpaqueSubRect => CreateValueAsBlobPropertyAccessor<RectInt32>(1);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
            , IDrawTransform
        {
            public int InputCount => 1;

            protected override void OnInitialize()
            {
                // This object is both the effect and its only transform node, so the rectangle
                // mapping below sees the input's rectangles directly.
                this.TransformGraph.SetSingleTransformNode(this);
                base.OnInitialize();
            }

            /// <summary>
            /// No shader is set, so the input is drawn through unchanged.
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
                // The output is the input, so its rectangles are the input's; they are also
                // stored in the output properties for the effect's user to read.
                outputRect = inputRects[0];
                outputOpaqueSubRect = inputOpaqueSubRects[0];

                this.Properties.OutputRect.SetValue(in outputRect);
                this.Properties.OutputOpaqueSubRect.SetValue(in outputOpaqueSubRect);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                invalidOutputRect = invalidInputRect;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                inputRects[0] = outputRect;
            }
        }
    }
}
