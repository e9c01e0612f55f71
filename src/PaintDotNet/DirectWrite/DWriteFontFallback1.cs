using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    [ComObjectRefImpl<IDWriteFontFallback1>]
    internal unsafe partial class DWriteFontFallback1
        : ComObjectRef,
            IFontFallback
    {
        // You can AcquireSelfRef this object for usage local to this function, while
        // ensuring the object is not disposed while in-use
        /// <summary>
        /// Acquires the <see cref="SelfHandle"/> (self) reference for current object.
        /// </summary>
        /// <remarks>
        /// Use this method to create a reference to the current <see cref="DWriteFontFallback1"/> that is guaranteed to be alive during the
        /// lifetime of this handle, and prevents <see cref="Dispose(bool)"/> functions from freeing it until it is no longer used locally.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// Unlike the font-face wrapper, this class stores no pointer of its own. The handle reads
        /// the base class's native object without AddRef, so the pointer is only good while the
        /// handle keeps the wrapper alive.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DWriteFontFallback1 self;

            public IDWriteFontFallback1* pDWriteFontFallback1
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDWriteFontFallback1*)this.self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DWriteFontFallback1 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the last use of the borrowed pointer.
                GC.KeepAlive(self);
            }
        }

        internal static DWriteFontFallback1 Create(IDWriteFontFallback1* pObject)
        {
            return new DWriteFontFallback1(pObject);
        }

        // Create a .NET object from a given COM object pointer.
        // Most of the time for DirectWrite, we should be unconditionally returning an object from an API call.
        // But we include this because it doesn't hurt.
        internal static DWriteFontFallback1? TryCreate(IUnknown* pUnknown)
        {
            using (ComPtr<IDWriteFontFallback1> __spInterface = default)
            {
                // The ComPtr releases the reference taken by QueryInterface. The base constructor
                // is expected to take its own reference to the object.
                if (pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IDWriteFontFallback1>(), (void**)__spInterface.GetAddressOf()).SUCCEEDED)
                {
                    return Create(__spInterface.Get());
                }
            }

            // Returns null when the object does not implement IDWriteFontFallback1.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDWriteFontFallback1* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DWriteFontFallback1Proxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using (ComPtr<IDWriteFontFallback1> __spInterface = default)
            {
                if (pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IDWriteFontFallback1>(), (void**)__spInterface.GetAddressOf()).SUCCEEDED)
                {
                    return CreateProxy(innerRef, __spInterface.Get(), proxyOptions);
                }
            }

            return null;

        }

        /// <summary>
        /// Constructs an instance of <see cref="DWriteFontFallback1"/>.
        /// </summary>
        public DWriteFontFallback1(IDWriteFontFallback1* pObject)
           : base((IUnknown*)(PIDWriteFontFallback1)pObject)
        {
        }
    }
}
