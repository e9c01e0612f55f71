/*
 * Object ref that also exposes an inner IObjectRef through GetInternalObjectNoAddRef.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel
{
    internal interface IInternalObjectRefWrapper : IObjectRef
    {
        IObjectRef GetInternalObjectNoAddRef();
    }
}
