/*
 * Typed CreateRef for the adapter factory interface: it calls the Type-based CreateRef with that
 * interface and casts the returned reference back, throwing InvalidCastException if the result
 * doesn't implement it.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Classic
{
    internal static class ClassicObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFileTypeModernToClassicAdapterFactory CreateRef(this IFileTypeModernToClassicAdapterFactory objectRef)
        {
            return (IFileTypeModernToClassicAdapterFactory)objectRef.CreateRef(typeof(IFileTypeModernToClassicAdapterFactory));
        }
    }
}
