/*
 * Builds a proxy or wrapper by trying three types in turn: IBitmapDecoderInfo, then
 * IBitmapEncoderInfo, then the IBitmapCodecInfo-specific ComObjectRef call. The first non-null
 * result is returned, so a later type is tried only when every earlier one gave null.
 * interfaceType is never read, and null from all three steps is returned as null.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Imaging_IBitmapCodecInfo_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? proxy;
            // Decoder info is tried before encoder info. If both attempts could succeed, the
            // decoder result is the one returned.
            proxy = ComObjectRef.TryCreateProxy2(
                innerRef,
                pUnknown,
                typeof(IBitmapDecoderInfo),
                proxyOptions);

            if (proxy is not null)
            {
                return proxy;
            }

            // This step is reached only when the decoder attempt returned null.
            proxy = ComObjectRef.TryCreateProxy2(
                innerRef,
                pUnknown,
                typeof(IBitmapEncoderInfo),
                proxyOptions);

            if (proxy is not null)
            {
                return proxy;
            }

            proxy = ComObjectRef.TryCreateProxy_IBitmapCodecInfo(
                innerRef,
                pUnknown,
                proxyOptions);

            return proxy;
        }

        public sealed override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? wrapper;
            // The wrapper search keeps the same three-step order as the proxy search above.
            wrapper = ComObjectRef.TryCreateWrapper2(
                pUnknown,
                typeof(IBitmapDecoderInfo));

            if (wrapper is not null)
            {
                return wrapper;
            }

            wrapper = ComObjectRef.TryCreateWrapper2(
                pUnknown,
                typeof(IBitmapEncoderInfo));

            if (wrapper is not null)
            {
                return wrapper;
            }

            // This is the last resort, and its null is returned as is.
            wrapper = ComObjectRef.TryCreateWrapper_IBitmapCodecInfo(pUnknown);

            return wrapper;
        }
    }
}
