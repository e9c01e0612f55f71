using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Options of a buffer's unordered-access view; values equal the native D3D11_BUFFER_UAV_FLAG.
/// </summary>
[Flags]
public enum D3D11BufferUavFlags
{
    None = 0,
    Raw = 0x1,
    Append = 0x2,
    Counter = 0x4,
}
