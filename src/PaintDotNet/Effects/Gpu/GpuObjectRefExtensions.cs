/*
 * Gives each GPU effect interface its own CreateRef extension. Each one calls the general
 * ObjectRefExtensions.CreateRef with that interface's Type and casts the result back, so callers
 * get a reference of the same static type they passed in. The overloads differ only in the
 * interface they name. The compiler picks the overload from the receiver's declared type, not its
 * runtime type.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Extension overloads bind to the declared type. So an IGpuDrawingEffect held in a variable
    /// typed IGpuEffect goes through the IGpuEffect overload, the request names typeof(IGpuEffect),
    /// and the result is cast to, and typed as, IGpuEffect only.
    /// </summary>
    public static class GpuObjectRefExtensions
    {
        /// <summary>
        /// AggressiveInlining is only a hint to the JIT; each overload is a single call plus a
        /// cast, so inlining leaves just that work at the call site.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuDrawingEffect CreateRef(this IGpuDrawingEffect objectRef)
        {
            // This is an ordinary reference cast. If the returned object does not implement the
            // requested interface, it throws InvalidCastException. A null result passes through as
            // null.
            return (IGpuDrawingEffect)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuDrawingEffect));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffect CreateRef(this IGpuEffect objectRef)
        {
            return (IGpuEffect)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffect));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffect2 CreateRef(this IGpuEffect2 objectRef)
        {
            // Versioned interfaces such as IGpuEffect2 get overloads of their own, so a caller
            // holding the versioned interface keeps it as the static type of the new reference
            // instead of dropping to an older one.
            return (IGpuEffect2)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffect2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectDocumentInfo CreateRef(this IGpuEffectDocumentInfo objectRef)
        {
            return (IGpuEffectDocumentInfo)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectDocumentInfo));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectDocumentInfo2 CreateRef(this IGpuEffectDocumentInfo2 objectRef)
        {
            return (IGpuEffectDocumentInfo2)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectDocumentInfo2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectEnvironment CreateRef(this IGpuEffectEnvironment objectRef)
        {
            return (IGpuEffectEnvironment)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectEnvironment));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectEnvironment2 CreateRef(this IGpuEffectEnvironment2 objectRef)
        {
            return (IGpuEffectEnvironment2)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectEnvironment2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectImage CreateRef(this IGpuEffectImage objectRef)
        {
            return (IGpuEffectImage)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectImage));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectInputImage CreateRef(this IGpuEffectInputImage objectRef)
        {
            return (IGpuEffectInputImage)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectInputImage));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectLayerInfo CreateRef(this IGpuEffectLayerInfo objectRef)
        {
            return (IGpuEffectLayerInfo)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectLayerInfo));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectLayerInfo2 CreateRef(this IGpuEffectLayerInfo2 objectRef)
        {
            return (IGpuEffectLayerInfo2)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectLayerInfo2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectSelectionInfo CreateRef(this IGpuEffectSelectionInfo objectRef)
        {
            return (IGpuEffectSelectionInfo)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectSelectionInfo));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuEffectSelectionInfo2 CreateRef(this IGpuEffectSelectionInfo2 objectRef)
        {
            return (IGpuEffectSelectionInfo2)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuEffectSelectionInfo2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGpuImageEffect CreateRef(this IGpuImageEffect objectRef)
        {
            // The overloads cover the image, drawing, environment, document, layer and selection
            // interfaces. Any other interface needs its own overload or a direct call with its
            // Type.
            return (IGpuImageEffect)ObjectRefExtensions.CreateRef(objectRef, typeof(IGpuImageEffect));
        }
    }
}
