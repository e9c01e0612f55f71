/*
 * Typed CreateRef overloads for the animation interfaces. Each one passes the reference and its
 * own interface type to the general ComponentModel.ObjectRefExtensions.CreateRef, then casts the
 * result back to that interface. Callers therefore get a statically typed result with no cast of
 * their own. The overloads are marked for aggressive inlining so each reduces to a direct call to
 * the general method.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Animation
{
    public static class AnimationObjectRefExtensions
    {
        /// <summary>
        /// The explicit cast throws InvalidCastException if the general method returns an object
        /// that does not implement IAnimationInterpolator; a null result passes the cast unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationInterpolator CreateRef(this IAnimationInterpolator objectRef) => (IAnimationInterpolator)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationInterpolator));

        /// <summary>
        /// The typeof argument must name the same interface as the cast, or the result could fail
        /// the cast. The same holds for every overload below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationManager CreateRef(this IAnimationManager objectRef) => (IAnimationManager)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationManager));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationManagerEventHandler CreateRef(this IAnimationManagerEventHandler objectRef) => (IAnimationManagerEventHandler)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationManagerEventHandler));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationStoryboard CreateRef(this IAnimationStoryboard objectRef) => (IAnimationStoryboard)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationStoryboard));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationTimer CreateRef(this IAnimationTimer objectRef) => (IAnimationTimer)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationTimer));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationTransition CreateRef(this IAnimationTransition objectRef) => (IAnimationTransition)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationTransition));

        /// <summary>
        /// Resolution is by the static type, so a factory reference typed as a derived interface
        /// binds here only when no closer overload exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationTransitionFactory CreateRef(this IAnimationTransitionFactory objectRef) => (IAnimationTransitionFactory)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationTransitionFactory));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationTransitionLibrary CreateRef(this IAnimationTransitionLibrary objectRef) => (IAnimationTransitionLibrary)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationTransitionLibrary));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationVariable CreateRef(this IAnimationVariable objectRef) => (IAnimationVariable)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationVariable));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationVariableChangeHandler CreateRef(this IAnimationVariableChangeHandler objectRef) => (IAnimationVariableChangeHandler)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationVariableChangeHandler));

        /// <summary>
        /// This overload is separate from the IAnimationVariableChangeHandler one, so an integer
        /// change handler keeps its own interface type through the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IAnimationVariableIntegerChangeHandler CreateRef(this IAnimationVariableIntegerChangeHandler objectRef) => (IAnimationVariableIntegerChangeHandler)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IAnimationVariableIntegerChangeHandler));
    }
}
