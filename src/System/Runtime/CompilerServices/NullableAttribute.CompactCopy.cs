/*
 * Declares an attribute, applied at most once per target and not inherited, that stores
 * nullability flags as a byte array.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
        AttributeTargets.Parameter | AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Wraps the single flag in a one-element array, so both constructors fill NullableFlags in
        /// the same form.
        /// </summary>
        public NullableAttribute(byte flag) => this.NullableFlags = new byte[] { flag };
        /// <summary>
        /// Stores the given array reference as it is, without copying it.
        /// </summary>
        public NullableAttribute(byte[] flags) => this.NullableFlags = flags;
    }
}
