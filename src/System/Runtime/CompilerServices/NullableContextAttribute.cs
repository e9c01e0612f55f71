/*
 * An internal attribute storing one byte flag. It may be applied once per target, is not
 * inherited, and targets classes, structs, delegates, methods and interfaces.
 */
#nullable disable

namespace System.Runtime.CompilerServices
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Delegate | AttributeTargets.Method | AttributeTargets.Interface,
                    AllowMultiple = false,
                    Inherited = false)]
    internal sealed partial class NullableContextAttribute
        : Attribute
    {
        public NullableContextAttribute(byte value)
        {
            this.Flag = value;
        }
    }
}
