using System;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Indicates that the animation manager was called reentrantly, i.e. a documented non-reentrant call was made to
    /// the Update/GetVariable/OnPriorityComparison/StoryboardStatusChanged from a reentrant thread of execution.
    /// </summary>
    /// <remarks>
    /// This exception will be thrown under a number of circumstances:
    /// 
    /// * The methods on IUIAnimationManager2.Update, IUIAnimationTimer.GetTime, or any method on
    ///   IUIAnimationInterruptPriorityComparison or IUIAnimationStoryboardEventHandler are called from a reentrant
    ///   thread of execution.
    /// * A method on IUIAnimationInterruptPriorityComparison or IUIAnimationStoryboardEventHandler is re-entered.
    /// * Calling IUIAnimationManager::GetVariable while the manager is processing a call to IUIAnimationManager2::Update.
    /// * Calling IUIAnimationManager::CreateStoryboard simultaneously from multiple threads.
    /// </remarks>
    internal sealed class AnimationIllegalReentrancyException
        : AnimationException
    {
        /// <summary>
        /// Each constructor fixes the error code to IllegalReentrancy, whichever overload is used.
        /// </summary>
        public AnimationIllegalReentrancyException()
            : base(AnimationError.IllegalReentrancy)
        {
        }

        public AnimationIllegalReentrancyException(string message)
            : base(AnimationError.IllegalReentrancy, message)
        {
        }

        public AnimationIllegalReentrancyException(Exception innerException)
            : base(AnimationError.IllegalReentrancy, innerException)
        {
        }

        public AnimationIllegalReentrancyException(string message, Exception innerException)
            : base(AnimationError.IllegalReentrancy, message, innerException)
        {
        }
    }
}
