/*
 * Picks the managed type for a native pointer requested as IDeviceContext4. IDeviceContext5 is
 * preferred, and IDeviceContext4 is the fallback. The proxy and wrapper paths share the order and
 * return null when both attempts fail.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Direct2D1_IDeviceContext4_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// A non-null result from the IDeviceContext5 attempt is returned directly without trying
        /// IDeviceContext4.
        /// </summary>
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy __res = default(IObjectRefProxy);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IDeviceContext5), proxyOptions);
                if (__res is null)
                {
                    // This runs only after the IDeviceContext5 attempt gave null; a second null
                    // becomes the method's result.
                    __res = ComObjectRef.TryCreateProxy3<PaintDotNet.Direct2D1.IDeviceContext4>(innerRef, pUnknown, proxyOptions);
                }
            }
            return __res;
        }
        /// <summary>
        /// The wrapper path makes the same two attempts, needing only the pointer.
        /// </summary>
        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef __res = default(IObjectRef);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IDeviceContext5));
                if (__res is null)
                {
                    __res = ComObjectRef.TryCreateWrapper3<PaintDotNet.Direct2D1.IDeviceContext4>(pUnknown);
                }
            }
            return __res;
        }
    }
}
