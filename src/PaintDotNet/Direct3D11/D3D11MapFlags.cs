using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// What Map does while the GPU still uses the resource; values equal the native D3D11_MAP_FLAG.
/// DoNotWait makes Map fail with WasStillDrawing instead of blocking.
/// </summary>
[Flags]
public enum D3D11MapFlags
{
    None = 0,
    DoNotWait = 0x100000,
}
