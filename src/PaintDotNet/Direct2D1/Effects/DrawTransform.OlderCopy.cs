/*
 * Abstract base for transforms that draw through an IDrawInfo: it holds an optional draw-info
 * reference, exposes it to subclasses, frees it on dispose, and provides an empty OnSetDrawInfo
 * hook for subclasses to override.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class DrawTransform
        : Transform
        , IDrawTransform
    {
        private IDrawInfo? drawInfo;

        protected DrawTransform(IEffectContext effectContext)
            : base(effectContext)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The draw info is owned here, so it is released with the transform.
            DisposableUtil.Free(ref this.drawInfo, disposing);
            base.Dispose(disposing);
        }

        protected IDrawInfo? DrawInfo => this.drawInfo;

        protected virtual void OnSetDrawInfo()
        {
        }
    }
}
