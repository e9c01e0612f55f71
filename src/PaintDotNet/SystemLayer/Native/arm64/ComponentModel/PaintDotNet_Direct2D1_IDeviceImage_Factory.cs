/*
 * Picks the managed type for a native pointer requested as IDeviceImage. IDeviceBitmap is
 * preferred, and the factory falls back to IDeviceImage when that fails. Both methods use this
 * order and return null only when both attempts fail.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Direct2D1_IDeviceImage_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// For example, a pointer that the IDeviceBitmap attempt rejects but the IDeviceImage
        /// attempt accepts yields an IDeviceImage proxy.
        /// </summary>
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy __res = default(IObjectRefProxy);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IDeviceBitmap), proxyOptions);
                if (__res is null)
                {
                    // This fallback runs only after a null from the IDeviceBitmap attempt.
                    __res = ComObjectRef.TryCreateProxy3<PaintDotNet.Direct2D1.IDeviceImage>(innerRef, pUnknown, proxyOptions);
                }
            }
            return __res;
        }
        /// <summary>
        /// The wrapper path tries IDeviceBitmap and then IDeviceImage, using only the pointer.
        /// </summary>
        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef __res = default(IObjectRef);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IDeviceBitmap));
                if (__res is null)
                {
                    __res = ComObjectRef.TryCreateWrapper3<PaintDotNet.Direct2D1.IDeviceImage>(pUnknown);
                }
            }
            return __res;
        }
    }
}
