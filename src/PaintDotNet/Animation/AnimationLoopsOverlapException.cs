using System;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Indicates that the loop animations on a storyboard cannot be determined to loop back to the same keyframe.
    /// </summary>
    internal sealed class AnimationLoopsOverlapException
        : AnimationException
    {
        /// <summary>
        /// Each constructor fixes the error code to LoopsOverlap, whichever overload is used.
        /// </summary>
        public AnimationLoopsOverlapException()
            : base(AnimationError.LoopsOverlap)
        {
        }

        public AnimationLoopsOverlapException(string message)
            : base(AnimationError.LoopsOverlap, message)
        {
        }

        public AnimationLoopsOverlapException(Exception innerException)
            : base(AnimationError.LoopsOverlap, innerException)
        {
        }

        public AnimationLoopsOverlapException(string message, Exception innerException)
            : base(AnimationError.LoopsOverlap, message, innerException)
        {
        }
    }
}
