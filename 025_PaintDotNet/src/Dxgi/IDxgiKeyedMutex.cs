using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Forwarding wrapper for a keyed mutex; it adds no locking, so acquire and release pairing is
/// left to callers.
/// </summary>
public interface IDxgiKeyedMutex
    : IDxgiDeviceSubObject
{
    bool AcquireSync(long key, int milliseconds);

    void ReleaseSync(long key);

    IObjectRef GetDevice(Type interfaceType);

    IObjectRef GetParent(Type interfaceType);
}
