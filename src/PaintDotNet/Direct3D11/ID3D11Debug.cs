using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11DebugProxy.cs.
internal interface ID3D11Debug
    : IInternalImpl, IObjectRef
{
    void ReportLiveDeviceObjects(D3D11RldoFlags flags);
}
