using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Which parts of a depth-stencil view are cleared; values equal the native D3D11_CLEAR_FLAG.
/// </summary>
[Flags]
public enum D3D11ClearFlags
{
    None = 0,
    Depth = 0x1,
    Stencil = 0x2,
}
