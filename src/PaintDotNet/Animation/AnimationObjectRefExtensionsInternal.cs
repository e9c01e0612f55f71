/*
 * Gives each animation interface a typed CreateRef extension that calls the untyped
 * CreateRef(Type) overload with that interface as the requested type, then casts the result back
 * to it. Callers get a reference of the same interface type without naming the type twice or
 * casting at the call site.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Animation
{
    internal static partial class AnimationObjectRefExtensionsInternal
    {
        /// <summary>
        /// The Type argument selects the untyped overload, so this is not a recursive call. The
        /// cast throws InvalidCastException if the returned object does not implement
        /// IAnimationInterpolator, and a null passes through unchanged. AggressiveInlining asks the
        /// JIT to fold this wrapper into its caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationInterpolator CreateRef(this IAnimationInterpolator objectRef) =>
            (IAnimationInterpolator)objectRef.CreateRef(typeof(IAnimationInterpolator));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationManager CreateRef(this IAnimationManager objectRef) =>
            (IAnimationManager)objectRef.CreateRef(typeof(IAnimationManager));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationManagerEventHandler CreateRef(this IAnimationManagerEventHandler objectRef) =>
            (IAnimationManagerEventHandler)objectRef.CreateRef(typeof(IAnimationManagerEventHandler));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationStoryboard CreateRef(this IAnimationStoryboard objectRef) =>
            (IAnimationStoryboard)objectRef.CreateRef(typeof(IAnimationStoryboard));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationStoryboardEventHandler CreateRef(this IAnimationStoryboardEventHandler objectRef) =>
            (IAnimationStoryboardEventHandler)objectRef.CreateRef(typeof(IAnimationStoryboardEventHandler));

        /// <summary>
        /// Every overload here has the same shape. To add an interface, copy one and change each
        /// occurrence of the interface name. All occurrences must agree, or the cast fails at run
        /// time rather than at compile time.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationTimer CreateRef(this IAnimationTimer objectRef) =>
            (IAnimationTimer)objectRef.CreateRef(typeof(IAnimationTimer));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationTransition CreateRef(this IAnimationTransition objectRef) =>
            (IAnimationTransition)objectRef.CreateRef(typeof(IAnimationTransition));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationTransitionFactory CreateRef(this IAnimationTransitionFactory objectRef) =>
            (IAnimationTransitionFactory)objectRef.CreateRef(typeof(IAnimationTransitionFactory));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationTransitionLibrary CreateRef(this IAnimationTransitionLibrary objectRef) =>
            (IAnimationTransitionLibrary)objectRef.CreateRef(typeof(IAnimationTransitionLibrary));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationVariable CreateRef(this IAnimationVariable objectRef) =>
            (IAnimationVariable)objectRef.CreateRef(typeof(IAnimationVariable));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationVariableChangeHandler CreateRef(this IAnimationVariableChangeHandler objectRef) =>
            (IAnimationVariableChangeHandler)objectRef.CreateRef(typeof(IAnimationVariableChangeHandler));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnimationVariableIntegerChangeHandler CreateRef(this IAnimationVariableIntegerChangeHandler objectRef) =>
            (IAnimationVariableIntegerChangeHandler)objectRef.CreateRef(typeof(IAnimationVariableIntegerChangeHandler));
    }
}
