using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// The CPU access a resource allows; values equal the native D3D11_CPU_ACCESS_FLAG.
/// </summary>
[Flags]
public enum D3D11CpuAccessFlags
{
    None = 0,
    Write = 0x10000,
    Read = 0x20000,
}
