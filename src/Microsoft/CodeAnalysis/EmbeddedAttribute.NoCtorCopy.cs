/*
 * Declares an empty, sealed, internal attribute that carries meaning only by being present.
 */
#nullable enable

using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute
        : Attribute
    {
    }
}
