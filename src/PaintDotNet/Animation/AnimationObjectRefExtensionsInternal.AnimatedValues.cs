/*
 * Gives each animation interface a typed CreateRef extension. It passes the interface's Type to
 * the general ObjectRefExtensions.CreateRef and casts the result back. This way the new reference
 * exposes exactly that interface, and callers need no cast of their own.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// Typed wrappers that ask the object-ref system for a reference exposing exactly the named
    /// interface.
    /// </summary>
    internal static partial class AnimationObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimatedValue CreateRef(this IAnimatedValue objectRef)
        {
            // A direct cast, so a returned object that lacks the interface throws
            // InvalidCastException instead of yielding null.
            return (IAnimatedValue)ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimatedValue));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimatedValue<T> CreateRefT<T>(this IAnimatedValue<T> objectRef)
        {
            // typeof names the closed generic, for example IAnimatedValue<double> when T is
            // double, so the request is for that exact instantiation.
            return (IAnimatedValue<T>)ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimatedValue<T>));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationService CreateRef(this IAnimationService objectRef)
        {
            return (IAnimationService)ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationService));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationTimerThread CreateRef(this IAnimationTimerThread objectRef)
        {
            return (IAnimationTimerThread)ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationTimerThread));
        }
    }
}
