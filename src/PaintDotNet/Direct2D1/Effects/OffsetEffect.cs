/*
 * Shifts a single input image by a whole-pixel offset. Impl creates one offset transform in
 * OnInitialize and makes it the graph's only node. OnPrepareForRender then copies the current
 * Offset property into that transform before each render, so a value set after initialization
 * takes effect on the next render.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A wrapper around D2D1_OFFSET.
/// https://msdn.microsoft.com/en-us/library/windows/desktop/hh447708(v=vs.85).aspx
/// </summary>
internal sealed class OffsetEffect
    : CustomEffect<OffsetEffect.Props>
{
    public OffsetEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Sets the input and the offset immediately, so the effect is ready to render without further
    /// property calls.
    /// </summary>
    public OffsetEffect(IDeviceEffectFactory factory, IDeviceImage input, Point2Int32 offset)
        : base(factory)
    {
        Properties.Input.Set(input, true);
        Properties.Offset.SetValue(offset);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(0);
        /// <summary>
        /// The offset is stored at property index 0 as a raw value blob of a Point2Int32.
        /// </summary>
        public EffectPropertyAccessor<Point2Int32> Offset => CreateValueAsBlobPropertyAccessor<Point2Int32>(0);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Created in OnInitialize and null before then; OnPrepareForRender dereferences it with !,
        /// so it relies on initialization having run first.
        /// </summary>
        private IOffsetTransform? transform;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Starts both the property and the transform at zero so they agree until the first
            // render copies the property across.
            Properties.Offset.SetValue(Point2Int32.Zero);
            transform = EffectContext.CreateOffsetTransform(Point2Int32.Zero);
            TransformGraph.SetSingleTransformNode(transform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            Point2Int32 offset = Properties.Offset.GetValue();
            // Copied on every render rather than only on change, so the transform always holds the
            // latest property value.
            transform!.Offset = offset;
            base.OnPrepareForRender(changeType);
        }
    }
}
