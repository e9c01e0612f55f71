/*
 * Declares an empty, sealed, internal attribute in the compiler-services namespace that marks by
 * presence alone.
 */
#nullable enable

namespace System.Runtime.CompilerServices
{
    internal sealed class IsUnmanagedAttribute
        : Attribute
    {
    }
}
