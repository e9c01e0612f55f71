/*
 * Builds a WICBitmapEncoderInfo wrapper or proxy for a raw COM pointer. Only that one type is
 * tried.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Imaging_IBitmapEncoderInfo_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// WICBitmapEncoderInfo.TryCreate's result, null included, is returned directly.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return WICBitmapEncoderInfo.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Forwards innerRef and proxyOptions unchanged, and a null result reaches the caller as
        /// is.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return WICBitmapEncoderInfo.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
