using System;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// The form of <see cref="ComCallableWrapperImplAttribute"/> that takes both types as
    /// arguments: the native interface the struct implements and the managed type it wraps.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed class ComCallableWrapperAttribute
        : ComCallableWrapperImplAttribute
    {
        public ComCallableWrapperAttribute(Type nativeInterfaceType, Type managedType)
            : base(nativeInterfaceType, managedType)
        {
        }
    }
}
