/*
 * Declares an empty, internal, sealed attribute class in System.Runtime.CompilerServices.
 */
namespace System.Runtime.CompilerServices
{
    internal sealed class IsUnmanagedAttribute : Attribute
    {
    }
}
