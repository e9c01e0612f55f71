/*
 * Exception for an undersized result buffer. Every constructor fixes the code to
 * AnimationError.InvalidOutput and passes the optional message and inner exception on to
 * AnimationException, which hands the code to its own base as an int.
 */
using System;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Indicates that the size of the result buffer passed to GetSinusoidalFunctionPureEaseInOut is insufficient.
    /// </summary>
    internal sealed class AnimationInvalidOutputException
        : AnimationException
    {
        /// <summary>
        /// With no arguments, the message and the inner exception both end up null in the base
        /// chain.
        /// </summary>
        public AnimationInvalidOutputException()
            : base(AnimationError.InvalidOutput)
        {
        }

        public AnimationInvalidOutputException(string message)
            : base(AnimationError.InvalidOutput, message)
        {
        }

        public AnimationInvalidOutputException(Exception innerException)
            : base(AnimationError.InvalidOutput, innerException)
        {
        }

        public AnimationInvalidOutputException(string message, Exception innerException)
            : base(AnimationError.InvalidOutput, message, innerException)
        {
        }
    }
}
