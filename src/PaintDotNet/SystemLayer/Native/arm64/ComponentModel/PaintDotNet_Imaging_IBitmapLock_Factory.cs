/*
 * Hands out proxies and wrappers for an IUnknown pointer by delegating each request to the
 * IBitmapLock builders on ComObjectRef, with no fallback type.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Imaging_IBitmapLock_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // result starts as null, so this builder is always called. Its result, null included,
            // is returned directly.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapLockProxy(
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

            // The wrapper path has a single step: a null from the IBitmapLock wrapper builder
            // becomes the method's null result.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapLockWrapper(
                pUnknown);
            return result;
        }
    }
}
