using System;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Thrown when an object is asked for a reference of an interface it does not support.
    /// </summary>
    public sealed class InterfaceNotSupportedException
        : NotSupportedException
    {
        public Type? InterfaceType { get; }

        public InterfaceNotSupportedException()
            : base("The interface is not supported")
        {
        }

        public InterfaceNotSupportedException(Type? interfaceType)
            : base($"The interface is not supported: {interfaceType?.FullName ?? "(null)"}")
        {
            this.InterfaceType = interfaceType;
        }
    }
}
