/*
 * Drawing is an abstract renderable resource. Subclasses supply the rendering and a clip geometry,
 * and Bounds caches the clip's bounds until OnChanged clears them.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal abstract class Drawing
        : DependencyResource
    {
        /// <summary>
        /// The value is null until Bounds first computes it, and again after any change.
        /// </summary>
        private RectDouble? cachedBounds;

        protected Drawing() 
            : base()
        {
        }

        protected abstract void OnRender(IDrawingContext dc);
        protected abstract Geometry CreateClip();

        protected override void OnChanged()
        {
            // The cache is cleared before the base change handling runs, so any later read of
            // Bounds recomputes it from a fresh clip.
            this.cachedBounds = null;
            base.OnChanged();
        }

        public RectDouble Bounds
        {
            get
            {
                base.VerifyAccess();

                if (!this.cachedBounds.HasValue)
                {
                    this.cachedBounds = this.GetClip().Bounds;
                }

                return this.cachedBounds.Value;
            }
        }

        internal void Render(IDrawingContext dc)
        {
            OnRender(dc);
        }

        /// <summary>
        /// The clip is built anew on every call. Only its bounds are cached, in Bounds.
        /// </summary>
        protected internal Geometry GetClip()
        {
            base.VerifyAccess();
            return CreateClip();
        }
    }
}
