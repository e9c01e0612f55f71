/*
 * Builds a proxy or wrapper for an IUnknown pointer by trying the IDxgiFactory3 type first and
 * falling back to the IDxgiFactory2 builders on ComObjectRef, keeping the first non-null result.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Dxgi_IDxgiFactory2_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // The IDxgiFactory3 attempt comes first, so a successful result there skips the
            // IDxgiFactory2 builder entirely. Swapping the lines changes which proxy callers get.
            if (!(result is not null)) result = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Dxgi.IDxgiFactory3), proxyOptions);
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiFactory2Proxy(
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
            // Wrappers use the same order: IDxgiFactory2 is tried only if the IDxgiFactory3
            // attempt returned null, and null comes back if both do.
            if (!(result is not null)) result = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Dxgi.IDxgiFactory3));
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiFactory2Wrapper(
                pUnknown);
            return result;
        }
    }
}
