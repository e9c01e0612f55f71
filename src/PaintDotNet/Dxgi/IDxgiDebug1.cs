/*
 * Adds per-thread switching and querying of DXGI leak tracking to live-object reporting.
 */
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiDebug1Proxy.cs.
public interface IDxgiDebug1
    : IDxgiDebug, IInternalImpl
{
    bool IsLeakTrackingEnabledForThread { get; }

    void DisableLeakTrackingForThread();

    void EnableLeakTrackingForThread();
}
