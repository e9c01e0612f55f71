using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// How much ReportLiveDeviceObjects reports; values equal the native D3D11_RLDO_FLAGS.
/// </summary>
[Flags]
public enum D3D11RldoFlags
{
    None = 0,
    Summary = 0x1,
    Detail = 0x2,
    IgnoreInternal = 0x4,
}
