/*
 * Chooses the managed type for a native device pointer requested as IDevice1. IDevice2 is
 * preferred, and IDevice1 is used when that fails. Both the proxy and wrapper paths follow the
 * same two-step order and return null only when both steps fail.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Direct2D1_IDevice1_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// For example, with a pointer that the IDevice2 attempt rejects but the IDevice1 attempt
        /// accepts, the first call returns null. The second call then runs, and the caller receives
        /// an IDevice1 proxy.
        /// </summary>
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy __res = default(IObjectRefProxy);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IDevice2), proxyOptions);
                if (__res is null)
                {
                    // This is the fallback to the factory's own interface and is reached only
                    // after the IDevice2 attempt returned null.
                    __res = ComObjectRef.TryCreateProxy3<PaintDotNet.Direct2D1.IDevice1>(innerRef, pUnknown, proxyOptions);
                }
            }
            return __res;
        }
        /// <summary>
        /// This uses the same IDevice2-then-IDevice1 order, working from the pointer without an
        /// inner reference or options.
        /// </summary>
        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef __res = default(IObjectRef);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IDevice2));
                if (__res is null)
                {
                    __res = ComObjectRef.TryCreateWrapper3<PaintDotNet.Direct2D1.IDevice1>(pUnknown);
                }
            }
            return __res;
        }
    }
}
