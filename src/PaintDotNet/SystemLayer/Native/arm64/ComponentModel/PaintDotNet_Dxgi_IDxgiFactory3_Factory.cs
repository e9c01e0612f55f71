/*
 * Builds a proxy or wrapper for an IUnknown pointer by trying the IDxgiFactory4 type first and
 * falling back to the IDxgiFactory3 builders on ComObjectRef, keeping the first non-null result.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Dxgi_IDxgiFactory3_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // The IDxgiFactory4 attempt comes first, so a successful result there skips the
            // IDxgiFactory3 builder entirely. Swapping the lines changes which proxy callers get.
            if (!(result is not null)) result = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Dxgi.IDxgiFactory4), proxyOptions);
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiFactory3Proxy(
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
            // Wrappers use the same order: IDxgiFactory3 is tried only if the IDxgiFactory4
            // attempt returned null, and null comes back if both do.
            if (!(result is not null)) result = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Dxgi.IDxgiFactory4));
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiFactory3Wrapper(
                pUnknown);
            return result;
        }
    }
}
