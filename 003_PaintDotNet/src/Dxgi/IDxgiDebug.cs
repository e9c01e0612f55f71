using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Wraps the debug interface. Every call passes a disposal check before it is forwarded.
/// </summary>
public interface IDxgiDebug
    : IInternalImpl
{
    void ReportLiveObjects(Guid apiid, DxgiDebugReportLiveObjectsFlags flags);
}
