using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop;

using InterfaceId = Guid;

[Guid("8A5E0B48-E799-45d2-B714-3A48F48C2615")]
internal unsafe partial struct IFxObjectRef
{
}
