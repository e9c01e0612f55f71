using System;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Indicates that a floating point overflow occurred during animation processing.
    /// </summary>
    /// <remarks>
    /// This is typically due to the period of a sine wave being small or the variable being unbounded.
    /// </remarks>
    internal sealed class AnimationFloatingPointOverflowException
        : AnimationException
    {
        /// <summary>
        /// Each constructor fixes the error code to FloatingPointOverflow, whichever overload is
        /// used.
        /// </summary>
        public AnimationFloatingPointOverflowException()
            : base(AnimationError.FloatingPointOverflow)
        {
        }

        public AnimationFloatingPointOverflowException(string message)
            : base(AnimationError.FloatingPointOverflow, message)
        {
        }

        public AnimationFloatingPointOverflowException(Exception innerException)
            : base(AnimationError.FloatingPointOverflow, innerException)
        {
        }

        public AnimationFloatingPointOverflowException(string message, Exception innerException)
            : base(AnimationError.FloatingPointOverflow, message, innerException)
        {
        }
    }
}
