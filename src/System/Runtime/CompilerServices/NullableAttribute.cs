/*
 * An internal attribute that keeps its nullable flags as a byte array. The single-byte constructor
 * wraps its value in a one-element array, while the array constructor stores the given array
 * reference itself. It may be applied once per target, is not inherited, and targets classes,
 * properties, fields, events, parameters, return values and generic parameters.
 */
#nullable disable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
          AttributeTargets.Class
        | AttributeTargets.Property
        | AttributeTargets.Field
        | AttributeTargets.Event
        | AttributeTargets.Parameter
        | AttributeTargets.ReturnValue
        | AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute
        : Attribute
    {
        public NullableAttribute(byte value)
        {
            NullableFlags = new byte[] { value };
        }

        public NullableAttribute(byte[] value)
        {
            NullableFlags = value;
        }
    }
}
