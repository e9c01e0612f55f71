/*
 * Typed CreateRef helpers for IResourceProviderRef, its generic form and IResourceCacheController.
 * Each calls ObjectRefExtensions.CreateRef with the interface type and casts the result back, so
 * callers get a new reference of the same interface without casting.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ObjectModel
{
    internal static class ObjectModelObjectRefExtensionsInternal
    {
        #region IResourceProviderRef

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IResourceProviderRef CreateRef(this IResourceProviderRef objectRef) =>
            (IResourceProviderRef)ObjectRefExtensions.CreateRef(objectRef, typeof(IResourceProviderRef));

        /// <summary>
        /// The cast throws InvalidCastException if CreateRef returns an object that does not
        /// implement the requested generic interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IResourceProviderRef<TResource> CreateRefT<TResource>(this IResourceProviderRef<TResource> objectRef) where TResource : IObjectRef =>
            (IResourceProviderRef<TResource>)ObjectRefExtensions.CreateRef(objectRef, typeof(IResourceProviderRef<TResource>));

        #endregion IResourceProviderRef

        #region IResourceCacheController

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IResourceCacheController CreateRef(this IResourceCacheController objectRef) =>
            (IResourceCacheController)ObjectRefExtensions.CreateRef(objectRef, typeof(IResourceCacheController));

        #endregion IResourceCacheController
    }
}
