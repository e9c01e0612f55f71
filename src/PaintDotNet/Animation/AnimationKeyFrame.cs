/*
 * Opaque keyframe handle wrapping a native-sized integer, and two handles are equal only when
 * those integers match. StoryboardStart holds -1, while a default instance holds 0 and so is not
 * equal to it.
 */
using PaintDotNet.Animation;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Animation
{
    internal readonly struct AnimationKeyFrame
        : IEquatable<AnimationKeyFrame>
    {
        public static AnimationKeyFrame StoryboardStart { get; } = new AnimationKeyFrame(value: -1);

        internal AnimationKeyFrame(nint value)
        {
            this.value = value;
        }

        private readonly nint value;

        public bool Equals(AnimationKeyFrame other) => this.value == other.value;
        public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);
        public static bool operator ==(AnimationKeyFrame a, AnimationKeyFrame b) => a.Equals(b);
        public static bool operator !=(AnimationKeyFrame a, AnimationKeyFrame b) => !(a == b);
        /// <summary>
        /// The hash uses only the wrapped value, which keeps it consistent with Equals.
        /// </summary>
        public override int GetHashCode() => this.value.GetHashCode();
    }
}
