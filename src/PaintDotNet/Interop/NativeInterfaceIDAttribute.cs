using System;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// Names the native interface ID (IID) of the COM interface that a managed interface wraps.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal sealed class NativeInterfaceIDAttribute
        : Attribute
    {
        public Guid IID { get; }

        public NativeInterfaceIDAttribute(string iid)
        {
            this.IID = Guid.Parse(iid);
        }
    }
}
