using PaintDotNet.ComponentModel;
using System.IO;
using System;

namespace PaintDotNet.Interop;

// Members as forwarded by IComObjectRefProxyFactory.cs.
internal interface IPersist
    : IObjectRef
{
    Guid ClassID { get; }
}
