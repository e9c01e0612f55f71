/*
 * Produces the managed IDCRenderTarget view of a native COM pointer, as a proxy tied to an inner
 * reference or as a standalone wrapper. Each method makes one generic attempt and returns its
 * result, which may be null.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_Direct2D1_IDCRenderTarget_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// There is no fallback, so a rejected pointer gives null here.
        /// </summary>
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy __res = default(IObjectRefProxy);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateProxy3<PaintDotNet.Direct2D1.IDCRenderTarget>(innerRef, pUnknown, proxyOptions);
            }
            return __res;
        }
        /// <summary>
        /// Uses only the pointer, matching the single attempt on the proxy side.
        /// </summary>
        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef __res = default(IObjectRef);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateWrapper3<PaintDotNet.Direct2D1.IDCRenderTarget>(pUnknown);
            }
            return __res;
        }
    }
}
