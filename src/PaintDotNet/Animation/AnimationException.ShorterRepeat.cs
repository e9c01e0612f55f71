/*
 * Abstract base for the animation exceptions. It carries an AnimationError as the integer code of
 * an InteropException, and its three shorter constructors fill the missing message or inner
 * exception with null before chaining into the full one.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Animation
{
    internal abstract class AnimationException
        : InteropException
    {
        /// <summary>
        /// Casts HResult straight back to the enum, so no separate error field is kept.
        /// </summary>
        public AnimationError AnimationError => (AnimationError)this.HResult;
        internal AnimationException(AnimationError error)
            : this(error, message: null, innerException: null)
        {
        }
        internal AnimationException(AnimationError error, string? message)
            : this(error, message, innerException: null)
        {
        }
        internal AnimationException(AnimationError error, Exception? innerException)
            : this(error, message: null, innerException)
        {
        }
        /// <summary>
        /// The only constructor that reaches the base; it converts the enum to int.
        /// </summary>
        internal AnimationException(AnimationError error, string? message, Exception? innerException)
            : base(message, innerException, (int)error)
        {
        }
    }
}
