/*
 * Gives the animation interfaces typed CreateRef extension methods. Each passes the object and its
 * interface type to the general ObjectRefExtensions.CreateRef and casts the result back, so
 * callers get a new reference of the same interface type without writing the cast.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Animation
{
    public static class AnimationObjectRefExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimatedValue CreateRef(this IAnimatedValue objectRef)
        {
            return (IAnimatedValue)ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimatedValue));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimatedValue<T> CreateRefT<T>(this IAnimatedValue<T> objectRef)
        {
            // The closed generic type IAnimatedValue<T> is passed, so the reference is made for
            // that exact T.
            return (IAnimatedValue<T>)ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimatedValue<T>));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationService CreateRef(this IAnimationService objectRef)
        {
            return (IAnimationService)ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationService));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationTimerThread CreateRef(this IAnimationTimerThread objectRef)
        {
            return (IAnimationTimerThread)ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationTimerThread));
        }
    }
}
