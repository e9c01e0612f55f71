/*
 * Exception for an animation whose end keyframe is still unknown. Every constructor fixes the code
 * to AnimationError.EndKeyFrameNotDetermined and forwards the optional message and inner exception
 * to AnimationException.
 */
using System;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Indicates that the end keyframe for the current animation is not known yet.
    /// </summary>
    internal sealed class AnimationEndKeyFrameNotDeterminedException
        : AnimationException
    {
        /// <summary>
        /// In the parameterless form, the base chain supplies null for the message and the inner
        /// exception, so only the error code is carried.
        /// </summary>
        public AnimationEndKeyFrameNotDeterminedException()
            : base(AnimationError.EndKeyFrameNotDetermined)
        {
        }

        public AnimationEndKeyFrameNotDeterminedException(string message)
            : base(AnimationError.EndKeyFrameNotDetermined, message)
        {
        }

        public AnimationEndKeyFrameNotDeterminedException(Exception innerException)
            : base(AnimationError.EndKeyFrameNotDetermined, innerException)
        {
        }

        /// <summary>
        /// The full form is the one the others reduce to in the base, and it forwards both pieces
        /// unchanged.
        /// </summary>
        public AnimationEndKeyFrameNotDeterminedException(string message, Exception innerException)
            : base(AnimationError.EndKeyFrameNotDetermined, message, innerException)
        {
        }
    }
}
