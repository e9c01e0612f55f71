#nullable disable


namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Reserved to be used by the compiler for tracking metadata.
    /// This class should not be used by developers in source code.
    /// </summary>
    internal sealed class IsUnmanagedAttribute
        : Attribute
    {
        /// <summary>
        /// A marker only; the constructor stores nothing.
        /// </summary>
        public IsUnmanagedAttribute()
        {
        }
    }
}
