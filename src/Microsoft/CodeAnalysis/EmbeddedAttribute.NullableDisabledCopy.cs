/*
 * Declares an internal sealed attribute whose only constructor is empty and parameterless.
 */
#nullable disable

namespace Microsoft.CodeAnalysis
{
    using System;
    using System.Runtime.CompilerServices;

    internal sealed class EmbeddedAttribute
        : Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}
