/*
 * Builds a proxy or wrapper for an IUnknown pointer by trying the IDxgiDevice1 type first and
 * falling back to the IDxgiDevice builders on ComObjectRef, keeping the first non-null result.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Dxgi_IDxgiDevice_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // The IDxgiDevice1 attempt runs first, so when it yields a proxy the IDxgiDevice
            // builder below is skipped. Reordering would change which proxy callers receive.
            if (!(result is not null)) result = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Dxgi.IDxgiDevice1), proxyOptions);
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiDeviceProxy(
                innerRef,
                pUnknown,
                proxyOptions);
            return result;
        }

        public sealed override unsafe IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type? interfaceType)
        {
            IObjectRef? result = null;
            // Wrappers use the same order: IDxgiDevice is tried only if the IDxgiDevice1 attempt
            // returned null, and null comes back if both do.
            if (!(result is not null)) result = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Dxgi.IDxgiDevice1));
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiDeviceWrapper(
                pUnknown);
            return result;
        }
    }
}
