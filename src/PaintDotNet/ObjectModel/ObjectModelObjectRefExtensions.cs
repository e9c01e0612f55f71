using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

#nullable enable

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Provides extensions for creating new object references to ObjectModel abstractions.
    /// </summary>
    public static class ObjectModelObjectRefExtensions
    {
        /// <summary>
        /// Returns a new counted reference to the same controller, so each holder can release it
        /// independently of the original.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IResourceCacheController CreateRef(this IResourceCacheController objectRef)
        {
            // The interface type is passed so the created reference is typed as
            // IResourceCacheController and the cast back holds.
            return (IResourceCacheController)ObjectRefExtensions.CreateRef(objectRef, typeof(IResourceCacheController));
        }
    }
}
