/*
 * Wraps a native Direct2D SVG attribute behind ISvgAttribute, offering lookup of its owning
 * element and cloning, each through a SelfHandle that borrows the native pointer. Results of
 * native calls are received into ComPtr locals and handed to ComObjectRef.CreateRef, which
 * produces the managed wrapper; each ComPtr then releases its own reference when disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using TerraFX.Interop.DirectX;
using BF = System.Reflection.BindingFlags;
using PaintDotNet.Direct2D1.Proxies;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1SvgAttribute>]
    internal unsafe class D2D1SvgAttribute
        : D2D1Resource,
        ISvgAttribute
    {
        public D2D1SvgAttribute(ID2D1SvgAttribute* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        public ISvgElement GetElement()
        {
            using var self = AcquireSelfHandle();
            using var element = new ComPtr<ID2D1SvgElement>();
            // GetElement reports no result code, so nothing is checked before the written pointer
            // is passed to CreateRef.
            self.pD2D1SvgAttribute->GetElement(element.GetAddressOf());
            return ComObjectRef.CreateRef<ISvgElement>(element.Get());
        }

        public ISvgAttribute Clone()
        {
            using var self = AcquireSelfHandle();
            using var clone = new ComPtr<ID2D1SvgAttribute>();
            // A failed clone throws from its HRESULT; NotNull then asserts that CreateRef produced
            // a wrapper.
            self.pD2D1SvgAttribute->Clone(clone.GetAddressOf()).ThrowOnError();
            return ComObjectRef.CreateRef<ISvgAttribute>(clone.Get()).NotNull();
        }

        /// <summary>
        /// The ICloneable form forwards to the typed Clone, so both return the same kind of new
        /// wrapper.
        /// </summary>
        object ICloneable.Clone() => Clone();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// Stack-only handle that throws on a disposed wrapper and keeps it reachable until the
        /// native call has finished.
        /// </summary>
        protected readonly ref struct SelfHandle
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SvgAttribute self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            public ID2D1SvgAttribute* pD2D1SvgAttribute
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1SvgAttribute*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }

            private readonly D2D1SvgAttribute self;
        }

        internal static D2D1SvgAttribute Create(ID2D1SvgAttribute* pObject) => new(pObject);

        /// <summary>
        /// The ComPtr is disposed on return, releasing the reference from QueryInterface; failure
        /// returns null.
        /// </summary>
        internal static D2D1SvgAttribute? TryCreate(IUnknown* pUnknown)
        {
            using var pD2D1SvgAttribute = new ComPtr<ID2D1SvgAttribute>();
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgAttribute>(), (void**)pD2D1SvgAttribute.GetAddressOf()).SUCCEEDED
                ? Create(pD2D1SvgAttribute.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1SvgAttribute* pObject, ObjectRefProxyOptions proxyOptions)
            => new D2D1SvgAttributeProxy(innerRef, pObject, proxyOptions);

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var pD2D1SvgAttribute = new ComPtr<ID2D1SvgAttribute>();
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgAttribute>(), (void**)pD2D1SvgAttribute.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pD2D1SvgAttribute.Get(), proxyOptions)
                : null;
        }
    }
}
