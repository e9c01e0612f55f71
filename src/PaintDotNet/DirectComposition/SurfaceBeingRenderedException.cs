using System;

namespace PaintDotNet.DirectComposition
{
    /// <summary>
    /// The exception thrown if <see cref="ICompositionSurface.BeginDraw"/> is called while one or more surfaces
    /// are still being rendered from a previous BeginDraw() call to this surface or one of its aliases.
    /// </summary>
    internal sealed class SurfaceBeingRenderedException
        : CompositionException
    {
        /// <summary>
        /// Every overload passes SurfaceBeingRendered, so the error code matches this type no
        /// matter which constructor is used.
        /// </summary>
        public SurfaceBeingRenderedException()
            : base(CompositionError.SurfaceBeingRendered)
        {
        }

        public SurfaceBeingRenderedException(string message)
            : base(CompositionError.SurfaceBeingRendered, message)
        {
        }

        /// <summary>
        /// Lets the error wrap a lower-level failure without supplying a message of its own.
        /// </summary>
        public SurfaceBeingRenderedException(Exception? innerException)
            : base(CompositionError.SurfaceBeingRendered, innerException)
        {
        }

        public SurfaceBeingRenderedException(string message, Exception? innerException)
            : base(CompositionError.SurfaceBeingRendered, message, innerException)
        {
        }
    }
}
