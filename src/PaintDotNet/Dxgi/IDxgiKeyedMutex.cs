/*
 * Keyed-mutex access to a shared resource: AcquireSync waits up to the given milliseconds for the
 * key, and ReleaseSync hands it on.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by DxgiKeyedMutexProxy.cs.
public interface IDxgiKeyedMutex
    : IDxgiDeviceSubObject
{
    bool AcquireSync(long key, int milliseconds);

    void ReleaseSync(long key);

    IObjectRef GetDevice(Type interfaceType);

    IObjectRef GetParent(Type interfaceType);
}
