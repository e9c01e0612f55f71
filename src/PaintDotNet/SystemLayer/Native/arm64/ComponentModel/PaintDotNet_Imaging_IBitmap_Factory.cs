/*
 * Hands out proxies and wrappers for an IUnknown pointer by delegating each request to the IBitmap
 * builders on ComObjectRef, with no fallback type.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Imaging_IBitmap_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // result is still null here, so this builder is always called. Its result, null
            // included, is returned unchanged.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapProxy(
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

            // The wrapper comes only from the IBitmap wrapper builder, and a null result reaches
            // the caller.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapWrapper(
                pUnknown);
            return result;
        }
    }
}
