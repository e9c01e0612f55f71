/*
 * Presents an animated integer whose underlying animation runs on doubles. Values go to the raw
 * form by widening and come back through a cast that drops the fraction. The chosen rounding mode
 * is handed to the animation variable once it exists. Every constructor funnels into the
 * four-argument one, which defaults the rounding mode to default and the tag to null.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Animation
{
    [DebuggerDisplay("Value={Value}, PreviousValue={PreviousValue}, FinalValue={FinalValue}, IsAnimating={IsAnimating}")]
    internal sealed class AnimatedInt32
        : AnimatedScalar<int>
    {
        /// <summary>
        /// Applied in OnAnimationVariableCreated and read nowhere else here.
        /// </summary>
        private readonly AnimationRoundingMode roundingMode;

        public AnimatedInt32()
            : this(0)
        {
        }

        public AnimatedInt32(int initialValue)
            : this(initialValue, default)
        {
        }

        public AnimatedInt32(int initialValue, AnimationRoundingMode roundingMode)
            : this(initialValue, roundingMode, null)
        {
        }

        public AnimatedInt32(int initialValue, AnimationRoundingMode roundingMode, object? tag)
            : base(AnimatedValue.VariableChangedEvent.IntegerValue, initialValue, tag)
        {
            this.roundingMode = roundingMode;
        }

        protected override bool AreValuesEqual(int x, int y)
        {
            return x == y;
        }

        protected override int ConvertFromRaw(double rawValue)
        {
            // Truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
            return (int)rawValue;
        }

        protected override double ConvertToRaw(int value)
        {
            return value;
        }

        protected override void OnAnimationVariableCreated(IAnimationVariable animationVariable)
        {
            animationVariable.SetRoundingMode(this.roundingMode);
            base.OnAnimationVariableCreated(animationVariable);
        }
    }
}
