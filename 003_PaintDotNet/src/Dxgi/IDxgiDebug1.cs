using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Wraps IDxgiDebug1 and adds per-thread leak-tracking control on top of ReportLiveObjects.
/// </summary>
public interface IDxgiDebug1
    : IDxgiDebug, IInternalImpl
{
    bool IsLeakTrackingEnabledForThread { get; }

    void DisableLeakTrackingForThread();

    void EnableLeakTrackingForThread();
}
