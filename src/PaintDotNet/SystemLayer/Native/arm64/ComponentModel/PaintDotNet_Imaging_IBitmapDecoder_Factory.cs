/*
 * Produces proxies and wrappers for an IUnknown pointer by passing each request to the
 * IBitmapDecoder builders on ComObjectRef, with no other type tried.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Imaging_IBitmapDecoder_Factory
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
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapDecoderProxy(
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

            // The wrapper path has one step too: a null from the IBitmapDecoder wrapper builder
            // becomes the method's null result.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapDecoderWrapper(
                pUnknown);
            return result;
        }
    }
}
