/*
 * Typed CreateRef overloads for the dynamic-image interfaces. Each one calls the untyped
 * CreateRef(Type) on the same object, passing its own interface type, and casts the result back to
 * that interface. Callers therefore get a new reference with the same static type without writing
 * a cast. The first three overloads sit in the internal class and the rest in the public one.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1
{
    internal static partial class Direct2D1ObjectRefExtensionsInternal
    {
        /// <summary>
        /// If the untyped call returns an object that does not implement the requested interface,
        /// the explicit cast throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DynamicImage.Impl.IOutputEffectHost CreateRef(this DynamicImage.Impl.IOutputEffectHost objectRef) =>
            (DynamicImage.Impl.IOutputEffectHost)objectRef.CreateRef(typeof(DynamicImage.Impl.IOutputEffectHost));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICustomImage CreateRef(this ICustomImage objectRef) =>
            (ICustomImage)objectRef.CreateRef(typeof(ICustomImage));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectTransform CreateRef(this IEffectTransform objectRef) =>
            (IEffectTransform)objectRef.CreateRef(typeof(IEffectTransform));
    }

    public static partial class Direct2D1ObjectRefExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapImage CreateRef(this IBitmapImage objectRef) =>
            (IBitmapImage)objectRef.CreateRef(typeof(IBitmapImage));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBufferedImage CreateRef(this IBufferedImage objectRef) =>
            (IBufferedImage)objectRef.CreateRef(typeof(IBufferedImage));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDynamicEffect CreateRef(this IDynamicEffect objectRef) =>
            (IDynamicEffect)objectRef.CreateRef(typeof(IDynamicEffect));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDynamicImage CreateRef(this IDynamicImage objectRef) =>
            (IDynamicImage)objectRef.CreateRef(typeof(IDynamicImage));
    }
}
