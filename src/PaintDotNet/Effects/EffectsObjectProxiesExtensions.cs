/*
 * Gives each effects interface a typed CreateRef extension method. Each one passes the object and
 * that interface's Type to the shared ComponentModel.ObjectRefExtensions.CreateRef and casts the
 * result back to the same interface. Callers get back the type they passed in, without writing the
 * Type argument or the cast. The public class covers the public effect interfaces, and a second,
 * assembly-internal class does the same for two internal ones. The generic interfaces get
 * CreateRefT methods, which pass the closed constructed type so each type argument is requested as
 * its own interface.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Every method here is one call plus one cast. The cast throws InvalidCastException if the
    /// shared CreateRef returns a non-null object that does not implement the requested interface.
    /// So when adding or editing a method, the typeof argument and the cast target must always name
    /// the same interface.
    /// </summary>
    public static class EffectsObjectRefExtensions
    {
        /// <summary>
        /// AggressiveInlining asks the JIT to inline this one-line wrapper, so a call through it
        /// costs about the same as calling the shared CreateRef directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapEffect CreateRef(
            this IBitmapEffect objectRef)
        {
            // The Type passed is the interface's static type, not objectRef.GetType(). The request
            // therefore names the interface even when the runtime class implements many others.
            return (IBitmapEffect)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IBitmapEffect));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapEffectDocumentInfo CreateRef(
            this IBitmapEffectDocumentInfo objectRef)
        {
            return (IBitmapEffectDocumentInfo)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IBitmapEffectDocumentInfo));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapEffectEnvironment CreateRef(
            this IBitmapEffectEnvironment objectRef)
        {
            return (IBitmapEffectEnvironment)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IBitmapEffectEnvironment));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapEffectLayerInfo CreateRef(
            this IBitmapEffectLayerInfo objectRef)
        {
            return (IBitmapEffectLayerInfo)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IBitmapEffectLayerInfo));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapEffectRenderer CreateRef(
            this IBitmapEffectRenderer objectRef)
        {
            return (IBitmapEffectRenderer)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IBitmapEffectRenderer));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapEffectSelectionInfo CreateRef(
            this IBitmapEffectSelectionInfo objectRef)
        {
            return (IBitmapEffectSelectionInfo)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IBitmapEffectSelectionInfo));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffect CreateRef(
            this IEffect objectRef)
        {
            return (IEffect)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffect));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectDocumentInfo CreateRef(
            this IEffectDocumentInfo objectRef)
        {
            return (IEffectDocumentInfo)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectDocumentInfo));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectDocumentMetadata CreateRef(
            this IEffectDocumentMetadata objectRef)
        {
            return (IEffectDocumentMetadata)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectDocumentMetadata));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectEnvironment CreateRef(
            this IEffectEnvironment objectRef)
        {
            return (IEffectEnvironment)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectEnvironment));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectEnvironment2 CreateRef(
            this IEffectEnvironment2 objectRef)
        {
            // Overloads are chosen by the receiver's static type. A variable typed as
            // IEffectEnvironment gets the IEffectEnvironment overload and result, even if the
            // object also implements IEffectEnvironment2, because no implicit conversion to the
            // other interface exists.
            return (IEffectEnvironment2)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectEnvironment2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectInfo2 CreateRef(
            this IEffectInfo2 objectRef)
        {
            return (IEffectInfo2)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectInfo2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectInputBitmap CreateRef(
            this IEffectInputBitmap objectRef)
        {
            return (IEffectInputBitmap)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectInputBitmap));
        }

        /// <summary>
        /// Generic variant. For any TPixel, typeof yields the closed type
        /// IEffectInputBitmap&lt;TPixel&gt;, so two pixel types produce two distinct requested
        /// types. TPixel must be unmanaged and implement Imaging.INaturalPixelInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectInputBitmap<TPixel> CreateRefT<TPixel>(
            this IEffectInputBitmap<TPixel> objectRef)
            where TPixel : unmanaged, Imaging.INaturalPixelInfo
        {
            return (IEffectInputBitmap<TPixel>)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectInputBitmap<TPixel>));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectLayerInfo CreateRef(
            this IEffectLayerInfo objectRef)
        {
            return (IEffectLayerInfo)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectLayerInfo));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectRenderer CreateRef(
            this IEffectRenderer objectRef)
        {
            return (IEffectRenderer)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectRenderer));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffectSelectionInfo CreateRef(
            this IEffectSelectionInfo objectRef)
        {
            return (IEffectSelectionInfo)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffectSelectionInfo));
        }

        /// <summary>
        /// Same call-and-cast pattern for IEffect&lt;TToken&gt;, with TToken limited to
        /// EffectConfigToken or a type derived from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEffect<TToken> CreateRefT<TToken>(
            this IEffect<TToken> objectRef)
            where TToken : EffectConfigToken
        {
            return (IEffect<TToken>)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IEffect<TToken>));
        }
    }

    /// <summary>
    /// Internal, so these two overloads are visible only inside this assembly. They follow exactly
    /// the pattern of the public class above.
    /// </summary>
    internal static class EffectsObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IClassicEffectRenderer CreateRef(
            this IClassicEffectRenderer objectRef)
        {
            return (IClassicEffectRenderer)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(IClassicEffectRenderer));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISupportBitmapEffectRenderer CreateRef(
            this ISupportBitmapEffectRenderer objectRef)
        {
            return (ISupportBitmapEffectRenderer)ComponentModel.ObjectRefExtensions.CreateRef(objectRef, typeof(ISupportBitmapEffectRenderer));
        }
    }
}
