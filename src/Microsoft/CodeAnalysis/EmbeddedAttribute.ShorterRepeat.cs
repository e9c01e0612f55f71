/*
 * Declares an internal, sealed marker attribute that holds no data or arguments.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}
