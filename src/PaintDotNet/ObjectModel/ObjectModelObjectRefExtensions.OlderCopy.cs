/*
 * Asks the object for a new reference exposing IResourceCacheController and casts the result back
 * to that interface.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ObjectModel
{
    public static class ObjectModelObjectRefExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IResourceCacheController CreateRef(this IResourceCacheController objectRef)
        {
            return (IResourceCacheController)(((PaintDotNet.ComponentModel.IObjectRef)objectRef).CreateRef(typeof(IResourceCacheController)));
        }
    }
}
