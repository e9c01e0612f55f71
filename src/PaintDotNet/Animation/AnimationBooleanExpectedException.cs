using System;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Indicates that the operation does not support double value animations.
    /// </summary>
    /// <remarks>
    /// This error occurs when attempting to enter a storyboard that contains an animation on a boolean variable.
    /// </remarks>
    internal sealed class AnimationBooleanExpectedException
        : AnimationException
    {
        /// <summary>
        /// Each constructor fixes the error code to BooleanExpected. Only the message and inner
        /// exception vary.
        /// </summary>
        public AnimationBooleanExpectedException()
            : base(AnimationError.BooleanExpected)
        {
        }

        public AnimationBooleanExpectedException(string message)
            : base(AnimationError.BooleanExpected, message)
        {
        }

        public AnimationBooleanExpectedException(Exception innerException)
            : base(AnimationError.BooleanExpected, innerException)
        {
        }

        public AnimationBooleanExpectedException(string message, Exception innerException)
            : base(AnimationError.BooleanExpected, message, innerException)
        {
        }
    }
}
