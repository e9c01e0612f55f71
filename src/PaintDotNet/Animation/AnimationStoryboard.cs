/*
 * Static helpers that build looping storyboards for one animation variable. Each helper places a
 * key frame before and after a run of transitions and asks the storyboard to repeat the span
 * between them repetitionCount times. The Create variants get a new storyboard from
 * AnimationService.Instance, run the matching Initialize variant and return it, so they throw if
 * the service was never initialized.
 */
using PaintDotNet.Diagnostics;

using System;

namespace PaintDotNet.Animation
{
    internal static class AnimationStoryboard
    {
        /// <summary>
        /// Repeats a single transition: the start key frame sits at offset 0 from the storyboard
        /// start and the end key frame follows the transition. This overload makes no argument
        /// checks, unlike the span overload.
        /// </summary>
        public static void InitializeRepeating(IAnimationStoryboard storyboard, IAnimationVariable variable, int repetitionCount, IAnimationTransition transition)
        {
            AnimationKeyFrame keyFrameBefore = storyboard.AddKeyFrameAtOffset(AnimationKeyFrame.StoryboardStart, 0);
            storyboard.AddTransition(variable, transition);

            AnimationKeyFrame keyFrameAfter = storyboard.AddKeyFrameAfterTransition(transition);
            storyboard.RepeatBetweenKeyFrames(keyFrameBefore, keyFrameAfter, repetitionCount);
        }

        public static IAnimationStoryboard CreateRepeating(IAnimationVariable variable, int repetitionCount, IAnimationTransition transition)
        {
            IAnimationStoryboard storyboard = AnimationService.Instance.CreateStoryboard();
            InitializeRepeating(storyboard, variable, repetitionCount, transition);
            return storyboard;
        }

        /// <summary>
        /// Adds the transitions to the variable in span order and repeats from the storyboard start
        /// to the end of the last one, so with A, B, C the repeated span ends after C. A null
        /// storyboard or variable, or an empty span, throws before the storyboard is touched.
        /// </summary>
        public static void InitializeRepeating(IAnimationStoryboard storyboard, IAnimationVariable variable, int repetitionCount, params ReadOnlySpan<IAnimationTransition> transitions)
        {
            Validate.Begin()
                .IsNotNull(storyboard, nameof(storyboard))
                .IsNotNull(variable, nameof(variable))
                .Check();

            if (transitions.Length == 0)
            {
                throw new ArgumentException("transitions cannot be empty", nameof(transitions));
            }

            AnimationKeyFrame keyFrameBefore = storyboard.AddKeyFrameAtOffset(AnimationKeyFrame.StoryboardStart, 0);
            IAnimationTransition? lastTransition = null;

            foreach (IAnimationTransition transition in transitions)
            {
                lastTransition = transition.NotNull();
                storyboard.AddTransition(variable, transition);
            }

            if (lastTransition is null)
            {
                throw new InternalErrorException();
            }

            AnimationKeyFrame keyFrameAfter = storyboard.AddKeyFrameAfterTransition(lastTransition);
            storyboard.RepeatBetweenKeyFrames(keyFrameBefore, keyFrameAfter, repetitionCount);
        }

        public static IAnimationStoryboard CreateRepeating(IAnimationVariable variable, int repetitionCount, params ReadOnlySpan<IAnimationTransition> transitions)
        {
            IAnimationStoryboard storyboard = AnimationService.Instance.CreateStoryboard();
            InitializeRepeating(storyboard, variable, repetitionCount, transitions);
            return storyboard;
        }

        /// <summary>
        /// Builds a jump to startValue followed by a linear ramp to endValue over duration. The
        /// repeated span runs from the key frame after the jump to the key frame after the ramp.
        /// Both transitions are disposed when this method returns, after they have been added to
        /// the storyboard.
        /// </summary>
        public static void InitializeLinearRepeating(IAnimationStoryboard storyboard, IAnimationVariable variable, double startValue, double endValue, AnimationSeconds duration, int repetitionCount)
        {
            using (IAnimationTransition keyFrameOneTransition = AnimationService.Instance.CreateInstantaneousTransition(startValue))
            {
                storyboard.AddTransition(variable, keyFrameOneTransition);
                AnimationKeyFrame keyFrameOne = storyboard.AddKeyFrameAfterTransition(keyFrameOneTransition);

                using (IAnimationTransition keyFrameTwoTransition = AnimationService.Instance.CreateLinearTransition(duration, endValue))
                {
                    storyboard.AddTransition(variable, keyFrameTwoTransition);
                    AnimationKeyFrame keyFrameTwo = storyboard.AddKeyFrameAfterTransition(keyFrameTwoTransition);

                    storyboard.RepeatBetweenKeyFrames(keyFrameOne, keyFrameTwo, repetitionCount);
                }
            }
        }

        /// <summary>
        /// The storyboard is not disposed here; it is handed to the caller.
        /// </summary>
        public static IAnimationStoryboard CreateLinearRepeating(IAnimationVariable variable, double startValue, double endValue, AnimationSeconds duration, int repetitionCount)
        {
            IAnimationStoryboard storyboard = AnimationService.Instance.CreateStoryboard();
            InitializeLinearRepeating(storyboard, variable, startValue, endValue, duration, repetitionCount);
            return storyboard;
        }

    }
}
