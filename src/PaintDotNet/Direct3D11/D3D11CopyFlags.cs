using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Options of CopySubresourceRegion1; values equal the native D3D11_COPY_FLAGS.
/// </summary>
[Flags]
public enum D3D11CopyFlags
{
    None = 0,
    NoOverwrite = 0x1,
    Discard = 0x2,
}
