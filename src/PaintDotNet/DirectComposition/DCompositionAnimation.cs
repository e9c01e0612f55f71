/*
 * Wraps a native DirectComposition animation object as a managed COM reference. Its factories
 * either wrap a known IDCompositionAnimation pointer or query an IUnknown for that interface.
 * SelfHandle is the scoped way for members to use the native pointer: acquire it, use it, then
 * dispose it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectComposition.Proxies;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionAnimation>]
    internal unsafe class DCompositionAnimation : ComObjectRef, ICompositionAnimation
    {
        /// <summary>
        /// The base class stores the pointer as IUnknown; SelfHandle casts it back.
        /// </summary>
        public DCompositionAnimation(IDCompositionAnimation* pObject)
            : base((IUnknown*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionAnimation Create(IDCompositionAnimation* pObject)
        {
            return new(pObject);
        }

        internal static DCompositionAnimation? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDCompositionAnimation> spObject = default;
            return
                pUnknown->QueryInterface(
                    riid: IDCompositionAnimation.__uuidof(),
                    ppvObject: (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionAnimation* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionAnimationProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Returns null instead of throwing when the object lacks the interface; a proxy is only
        /// built around a successfully queried pointer.
        /// </summary>
        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDCompositionAnimation> spObject = default;
            return
                pUnknown->QueryInterface(
                    riid: IDCompositionAnimation.__uuidof(),
                    ppvObject: (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// A ref struct, so a handle lives only on the stack and cannot be stored in a field or
        /// captured by a lambda or async method.
        /// </summary>
        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionAnimation self;

            public IDCompositionAnimation* pDCompositionAnimation
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionAnimation*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionAnimation self)
            {
                // Checks disposal once at acquisition; a wrapper disposed while a handle is held
                // is not rechecked.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Marks the end of the wrapper's required lifetime for the collector.
                GC.KeepAlive(self);
            }
        }
    }
}
