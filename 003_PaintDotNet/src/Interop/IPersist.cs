using System.IO;
using System;

namespace PaintDotNet.Interop;

/// <summary>
/// Checks its own disposal before each forwarded member.
/// </summary>
internal interface IPersist
    : IComObjectRef
{
    Guid ClassID { get; }
}
