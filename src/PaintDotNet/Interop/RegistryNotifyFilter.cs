/*
 * Registry notification filter bits, which the Flags attribute lets callers OR together.
 */
using System;

namespace PaintDotNet.Interop;

[Flags]
internal enum RegistryNotifyFilter
{
    Name = 0x00000001,
    Attributes = 0x00000002,
    LastSet = 0x00000004,
    Security = 0x00000008,

    WatchSubTree = 0x00004000,
}
