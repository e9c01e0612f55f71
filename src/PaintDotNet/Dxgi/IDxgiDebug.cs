using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiDebugProxy.cs.
public interface IDxgiDebug
    : IInternalImpl, IObjectRef
{
    void ReportLiveObjects(Guid apiid, DxgiDebugReportLiveObjectsFlags flags);
}
