/*
 * Supplies the self-handle guard that every element member uses, plus factories that recognize a
 * native object as an SVG element. TryCreate and TryCreateProxy ask the object for the element
 * interface with QueryInterface and return null when it does not support it.
 */
using PaintDotNet.Interop;
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    partial class D2D1SvgElement
    {
        /// <summary>
        /// A stack-only guard. Creating it checks that the wrapper is not disposed, and disposing
        /// it keeps the wrapper reachable through the native call.
        /// </summary>
        protected readonly ref struct SelfHandle : IDisposable
        {
            private readonly D2D1SvgElement self;

            public unsafe ID2D1SvgElement* pD2D1SvgElement
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1SvgElement*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SvgElement self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Marks self as live up to this point, so the garbage collector cannot collect the
                // wrapper while a call on its raw pointer is still running.
                GC.KeepAlive(self);
            }
        }

        internal static unsafe D2D1SvgElement? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1SvgElement> spObject = default;

            // QueryInterface adds a reference that spObject releases at the end of scope, after
            // Create has wrapped the pointer.
            var hr = pUnknown->QueryInterface(__uuidof<ID2D1SvgElement>(), (void**)spObject.GetAddressOf());
            return hr.SUCCEEDED ? Create(spObject.Get()) : null;
        }

        internal static unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(PaintDotNet.ComponentModel.IObjectRef innerRef, IUnknown* pUnknown, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1SvgElement> spObject = default;

            var hr = pUnknown->QueryInterface(__uuidof<ID2D1SvgElement>(), (void**)spObject.GetAddressOf());
            return hr.SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }
    }
}
