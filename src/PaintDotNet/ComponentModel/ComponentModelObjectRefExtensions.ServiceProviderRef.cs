/*
 * Adds a CreateRef for IServiceProviderRef that reuses the general object-ref factory with a fixed
 * type.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel
{
    public static partial class ComponentModelObjectRefExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static IServiceProviderRef CreateRef(this IServiceProviderRef objectRef)
        {
            // The cast expects the factory to return an object that implements the requested
            // interface type.
            return (IServiceProviderRef)ObjectRefExtensions.CreateRef(objectRef, typeof(IServiceProviderRef));
        }
    }
}
