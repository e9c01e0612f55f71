/*
 * Chooses the managed proxy or wrapper type for a native COM pointer in the bitmap-brush family,
 * which covers IBitmapBrush and IBitmapBrush1. Each factory tries the most specific interface it
 * knows first. If that fails, it falls back to its own interface, and it returns null when no
 * attempt succeeds. Proxy creation also passes along an inner reference and options, while wrapper
 * creation works from the raw pointer alone.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Handles IBitmapBrush but tries IBitmapBrush1 first. An object that the IBitmapBrush1 attempt
    /// accepts therefore comes back as that richer type rather than as a plain IBitmapBrush.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IBitmapBrush_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy __res = default(IObjectRefProxy);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IBitmapBrush1), proxyOptions);
                if (__res is null)
                {
                    // Runs only when the IBitmapBrush1 attempt returned null. If this call also
                    // returns null, the method returns null.
                    __res = ComObjectRef.TryCreateProxy3<PaintDotNet.Direct2D1.IBitmapBrush>(innerRef, pUnknown, proxyOptions);
                }
            }
            return __res;
        }
        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef __res = default(IObjectRef);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IBitmapBrush1));
                if (__res is null)
                {
                    // This is the wrapper-side fallback, mirroring the proxy path. A pointer that
                    // both attempts reject yields null.
                    __res = ComObjectRef.TryCreateWrapper3<PaintDotNet.Direct2D1.IBitmapBrush>(pUnknown);
                }
            }
            return __res;
        }
    }
    /// <summary>
    /// IBitmapBrush1 is the top of this chain, so its factory makes a single attempt with no
    /// fallback.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IBitmapBrush1_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy __res = default(IObjectRefProxy);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateProxy3<PaintDotNet.Direct2D1.IBitmapBrush1>(innerRef, pUnknown, proxyOptions);
            }
            return __res;
        }
        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef __res = default(IObjectRef);
            if (__res is null)
            {
                __res = ComObjectRef.TryCreateWrapper3<PaintDotNet.Direct2D1.IBitmapBrush1>(pUnknown);
            }
            return __res;
        }
    }
}
