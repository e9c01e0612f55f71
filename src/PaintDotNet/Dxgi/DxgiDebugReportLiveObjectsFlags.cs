using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// How much ReportLiveObjects reports; values equal the native DXGI_DEBUG_RLO_FLAGS.
/// </summary>
[Flags]
public enum DxgiDebugReportLiveObjectsFlags
{
    None = 0,
    Summary = 0x1,
    Detail = 0x2,
    IgnoreInternal = 0x4,
    All = Summary | Detail | IgnoreInternal,
}
