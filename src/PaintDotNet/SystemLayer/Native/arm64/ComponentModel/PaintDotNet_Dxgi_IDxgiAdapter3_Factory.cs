/*
 * Builds a proxy or wrapper for an IUnknown pointer by trying the IDxgiAdapter4 type first and
 * falling back to the IDxgiAdapter3 builders on ComObjectRef, keeping the first non-null result.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Dxgi_IDxgiAdapter3_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // The IDxgiAdapter4 attempt runs first, so when it yields a proxy the IDxgiAdapter3
            // builder below is skipped. Swapping these lines would change which proxy callers
            // receive.
            if (!(result is not null)) result = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Dxgi.IDxgiAdapter4), proxyOptions);
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiAdapter3Proxy(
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
            // Wrappers follow the same order: IDxgiAdapter3 is tried only if the IDxgiAdapter4
            // attempt returned null, and null comes back if both do.
            if (!(result is not null)) result = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Dxgi.IDxgiAdapter4));
            if (!(result is not null)) result = ComObjectRef.TryCreateDxgiAdapter3Wrapper(
                pUnknown);
            return result;
        }
    }
}
