using System;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Indicates that the corresponding interface should not have a proxy class
    /// auto-generated for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal sealed class DoNotAutoGenerateProxyAttribute
        : Attribute
    {
    }
}
