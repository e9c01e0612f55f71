/*
 * Builds a WICBitmapDecoderInfo wrapper or proxy for a raw COM pointer. Only that one type is
 * tried.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Imaging_IBitmapDecoderInfo_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// WICBitmapDecoderInfo.TryCreate's result, including null, goes straight to the caller.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return WICBitmapDecoderInfo.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Forwards innerRef and proxyOptions unchanged, and a null result propagates.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                WICBitmapDecoderInfo.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
