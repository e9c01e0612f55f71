using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Which channels the output merger writes; values equal the native D3D11_COLOR_WRITE_ENABLE.
/// </summary>
[Flags]
public enum D3D11ColorWriteEnable
{
    None = 0,
    Red = 0x1,
    Green = 0x2,
    Blue = 0x4,
    Alpha = 0x8,
    All = Red | Green | Blue | Alpha,
}
