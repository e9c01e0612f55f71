/*
 * Defines another internal, data-free marker attribute, usable only through its parameterless
 * constructor.
 */
namespace System.Runtime.CompilerServices
{
    internal sealed class IsUnmanagedAttribute : Attribute
    {
        public IsUnmanagedAttribute()
        {
        }
    }
}
