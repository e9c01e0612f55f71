using System;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Indicates that there are multiple best matches for a particular operation.
    /// </summary>
    /// <remarks>
    /// This exception is thrown when the animation manager cannot formulate an animation scheduling due to multiple
    /// equally-viable options, and that ambiguity cannot be resolved automatically within the animation evaluation
    /// budget for this time instant.
    /// 
    /// This error occurs when attempting to formulate animations that have multiple equally-good solutions (no additional
    /// scheduling options). For example, suppose that a variable has a duration of 10s when it changes from A to B and a
    /// duration of 1s when it changes from B to A. If that variable is asked to change to A at time 0, and is asked to
    /// change to B at time 0.5s, then it is ambiguous whether or not the variable should first finish the change to B
    /// and then change back to A , or whether the variable should change immediately to B.
    /// </remarks>
    internal sealed class AnimationAmbiguousMatchException
        : AnimationException
    {
        /// <summary>
        /// Each constructor fixes the error code to AmbiguousMatch, so AnimationError always
        /// reports that value.
        /// </summary>
        public AnimationAmbiguousMatchException()
            : base(AnimationError.AmbiguousMatch)
        {
        }

        public AnimationAmbiguousMatchException(string message)
            : base(AnimationError.AmbiguousMatch, message)
        {
        }

        public AnimationAmbiguousMatchException(Exception innerException)
            : base(AnimationError.AmbiguousMatch, innerException)
        {
        }

        public AnimationAmbiguousMatchException(string message, Exception innerException)
            : base(AnimationError.AmbiguousMatch, message, innerException)
        {
        }
    }
}
