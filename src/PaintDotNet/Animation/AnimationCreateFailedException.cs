/*
 * Exception for a failed creation of an animation object. Each of the four constructors fixes the
 * error code to AnimationError.CreateFailed and passes only the optional message and inner
 * exception on to AnimationException, so callers can catch either this type or the base.
 */
using System;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Indicates that creation of an animation object failed
    /// </summary>
    internal sealed class AnimationCreateFailedException
        : AnimationException
    {
        /// <summary>
        /// With no arguments, the base chain fills in null for both the message and the inner
        /// exception.
        /// </summary>
        public AnimationCreateFailedException()
            : base(AnimationError.CreateFailed)
        {
        }

        public AnimationCreateFailedException(string message)
            : base(AnimationError.CreateFailed, message)
        {
        }

        public AnimationCreateFailedException(Exception innerException)
            : base(AnimationError.CreateFailed, innerException)
        {
        }

        public AnimationCreateFailedException(string message, Exception innerException)
            : base(AnimationError.CreateFailed, message, innerException)
        {
        }
    }
}
