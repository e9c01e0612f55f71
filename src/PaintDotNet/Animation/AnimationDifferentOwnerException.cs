using PaintDotNet.Animation;
using System;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Indicates that the owner of the animation variable is different from the owner of storyboard.
    /// </summary>
    /// <remarks>
    /// This error occurs when attempting to enter a storyboard that contains animations on variables that are associated
    /// with a different animation manager that its own.
    /// </remarks>
    internal sealed class AnimationDifferentOwnerException
        : AnimationException
    {

        /// <summary>
        /// Each constructor fixes the error code to DifferentOwner, whichever overload is used.
        /// </summary>
        public AnimationDifferentOwnerException()
            : base(AnimationError.DifferentOwner)
        {
        }

        public AnimationDifferentOwnerException(string message)
            : base(AnimationError.DifferentOwner, message)
        {
        }

        public AnimationDifferentOwnerException(Exception innerException)
            : base(AnimationError.DifferentOwner, innerException)
        {
        }

        public AnimationDifferentOwnerException(string message, Exception innerException)
            : base(AnimationError.DifferentOwner, message, innerException)
        {
        }
    }
}
