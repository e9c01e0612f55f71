/*
 * Records memory pressure for a wrapped COM pointer and finds interface proxies, trying the base
 * class first and then a factory looked up by interface type.
 */
using System;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel;

internal partial class ComObjectRef
    : RefTrackedObject,
    IComObjectRef
{
    /// <summary>
    /// Running total of bytes reported to the GC, updated with Interlocked so concurrent callers
    /// don't lose additions.
    /// </summary>
    private long m_qwMemoryPressure;
    private static readonly ComObjectRefFactoryMap s_factoryMap;

    static ComObjectRef()
    {
        s_factoryMap = new();
    }

    public void AddMemoryPressure(long bytes)
    {
        // Zero and negative amounts are ignored, reaching neither the GC nor the total.
        if (bytes > 0)
        {
            GCUtil.AddMemoryPressure(bytes);
            Interlocked.Add(ref m_qwMemoryPressure, bytes);
        }

        GC.KeepAlive(this);
    }

    private protected override unsafe IObjectRefProxy? TryCreateProxy(
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? result = null;

        if (result is null)
        {
            result = base.TryCreateProxy(interfaceType, proxyOptions);
        }

        // Only reached when the base class gave no proxy.
        if (result is null)
        {
            result = TryCreateProxy2(
                ((IObjectRef)this).GetInnermostRef(),
                m_pObject,
                interfaceType,
                proxyOptions);
        }

        // Keeps this object alive until m_pObject has been handed off.
        GC.KeepAlive(this);
        return result;
    }
}
