using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Used to mark embedded types.
    /// </summary>
    internal sealed class EmbeddedAttribute
        : Attribute
    {
        /// <summary>
        /// Marks types that the compiler embeds into this assembly for its own use.
        /// </summary>
        public EmbeddedAttribute()
            : base()
        {
        }
    }
}
