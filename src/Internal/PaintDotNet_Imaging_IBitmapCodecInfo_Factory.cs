/*
 * Turns a raw COM pointer into codec-info wrappers or proxies. It tries WICBitmapDecoderInfo, then
 * WICBitmapEncoderInfo, then the general WICBitmapCodecInfo, and returns the first non-null
 * result. Null is returned when all three fail.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Imaging_IBitmapCodecInfo_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Decoder info is checked before encoder info, and WICBitmapCodecInfo is the last
        /// fallback. It is reached only after both specific types return null.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                WICBitmapDecoderInfo.TryCreate((IUnknown*)pUnknown)
                    ?? WICBitmapEncoderInfo.TryCreate((IUnknown*)pUnknown)
                    ?? WICBitmapCodecInfo.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Uses the same decoder, encoder, codec order as TryCreateWrapper, forwarding innerRef and
        /// proxyOptions to each.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                WICBitmapDecoderInfo.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? WICBitmapEncoderInfo.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? WICBitmapCodecInfo.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
