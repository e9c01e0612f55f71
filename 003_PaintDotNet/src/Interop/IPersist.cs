using System.IO;
using System;

namespace PaintDotNet.Interop;

// Members as forwarded by IComObjectRefProxyFactory.cs.
internal interface IPersist
    : IComObjectRef
{
    Guid ClassID { get; }
}
