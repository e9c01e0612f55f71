/*
 * Turns a raw COM pointer into a wrapper or proxy from the DxgiOutput family. It tries
 * DxgiOutput6, then 5, then 4, then 3, and returns the first non-null result, or null when every
 * candidate yields null.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiOutput3_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Each ?? stops at the first candidate that returns non-null, so earlier types take
        /// precedence, and reordering changes which wrapper type a caller receives.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiOutput6.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiOutput5.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiOutput4.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiOutput3.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Uses the same candidate order as TryCreateWrapper and passes innerRef and proxyOptions
        /// to each candidate unchanged.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiOutput6.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiOutput5.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiOutput4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiOutput3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
