/*
 * Cache flags for Direct3D 11 devices; CompositionSupport is the only member with a bit set.
 */
using System;

namespace PaintDotNet.Direct3D11
{
    [Flags]
    internal enum D3D11DeviceCacheFlag
    {
        None = 0x00000000,
        CompositionSupport = 0x00000001,
    }
}
