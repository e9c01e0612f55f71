/*
 * Builds a proxy or wrapper for an IUnknown pointer by trying three types in turn and keeping the
 * first non-null result: IBitmapDecoderInfo, then IBitmapEncoderInfo, then the IBitmapCodecInfo
 * builders on ComObjectRef.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Imaging_IBitmapCodecInfo_Factory
        : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type? interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? result = null;

            // The decoder-info attempt runs first, so an object for which it succeeds is never
            // offered to the encoder-info or codec-info builders.
            if (!(result is not null)) result = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapDecoderInfo), proxyOptions);
            if (!(result is not null)) result = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapEncoderInfo), proxyOptions);
            // The codec-info builder is reached only when both typed attempts returned null. If it
            // fails as well, the method returns null.
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapCodecInfoProxy(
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
            // Wrappers follow the same three-step order as proxies: decoder info, then encoder
            // info, then codec info.
            if (!(result is not null)) result = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapDecoderInfo));
            if (!(result is not null)) result = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapEncoderInfo));
            if (!(result is not null)) result = ComObjectRef.TryCreateBitmapCodecInfoWrapper(
                pUnknown);
            return result;
        }
    }
}
