/*
 * Gives a native COM pointer its managed IDeviceContext5 proxy or wrapper. IDeviceContext5 is the
 * top of the device-context chain here, so each method makes one attempt and returns its result,
 * possibly null.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Direct2D1_IDeviceContext5_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// This is the type the IDeviceContext4 factory tries first; here it is the only type
        /// tried.
        /// </summary>
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy __res = default(IObjectRefProxy);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateProxy3<PaintDotNet.Direct2D1.IDeviceContext5>(innerRef, pUnknown, proxyOptions);
            }
            return __res;
        }
        /// <summary>
        /// This is the single wrapper attempt, built from the pointer alone.
        /// </summary>
        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef __res = default(IObjectRef);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateWrapper3<PaintDotNet.Direct2D1.IDeviceContext5>(pUnknown);
            }
            return __res;
        }
    }
}
