using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiDebugProxy.cs.
public interface IDxgiDebug
    : IInternalImpl
{
    void ReportLiveObjects(Guid apiid, DxgiDebugReportLiveObjectsFlags flags);
}
