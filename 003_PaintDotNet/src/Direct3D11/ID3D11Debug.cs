using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Wraps a debug interface so that each call first checks this wrapper has not been disposed and
/// only then reaches the wrapped object.
/// </summary>
internal interface ID3D11Debug
    : IInternalImpl
{
    void ReportLiveDeviceObjects(D3D11RldoFlags flags);
}
