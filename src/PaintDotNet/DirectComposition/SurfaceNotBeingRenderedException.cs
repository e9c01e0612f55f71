using System;

namespace PaintDotNet.DirectComposition
{
    /// <summary>
    /// The exception thrown if <see cref="ICompositionSurface.EndDraw"/> is called on a surface or one of its
    /// aliases but there isn't a corresponding call to BeginDraw().
    /// </summary>
    internal sealed class SurfaceNotBeingRenderedException
        : CompositionException
    {
        /// <summary>
        /// Every overload passes SurfaceNotBeingRendered, so callers can test the error code or
        /// catch the type with the same result.
        /// </summary>
        public SurfaceNotBeingRenderedException()
            : base(CompositionError.SurfaceNotBeingRendered)
        {
        }

        public SurfaceNotBeingRenderedException(string message)
            : base(CompositionError.SurfaceNotBeingRendered, message)
        {
        }

        /// <summary>
        /// Keeps the underlying cause when there is no message of its own.
        /// </summary>
        public SurfaceNotBeingRenderedException(Exception? innerException)
            : base(CompositionError.SurfaceNotBeingRendered, innerException)
        {
        }

        public SurfaceNotBeingRenderedException(string message, Exception? innerException)
            : base(CompositionError.SurfaceNotBeingRendered, message, innerException)
        {
        }
    }
}
