/*
 * Lets D2D1Factory7 reach its native ID2D1Factory7 pointer and builds wrappers or proxies from raw
 * COM pointers. Each operation on the class first acquires a SelfHandle. Its constructor rejects a
 * disposed wrapper through VerifyNotDisposed. Its property hands out the native pointer without
 * adding a reference, and its Dispose keeps the wrapper reachable until the native call is done.
 * The Try methods query an IUnknown for ID2D1Factory7 and return null when the query fails.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial class D2D1Factory7
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1Factory7 self;

            public ID2D1Factory7* pD2D1Factory7
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1Factory7*)this.self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1Factory7 self)
            {
                self.VerifyNotDisposed();

                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Without this, the wrapper could be finalized and the native object released
                // while a caller is still using the raw pointer obtained through pD2D1Factory7 in
                // the using scope.
                GC.KeepAlive(this.self);
            }
        }

        internal static D2D1Factory7 Create(ID2D1Factory7* pObject)
        {
            return new D2D1Factory7(pObject);
        }

        internal static D2D1Factory7? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1Factory7> spObject = default;
            // The ComPtr takes the queried reference and releases it when the using ends, on both
            // the success and the null path.
            var result = pUnknown->QueryInterface(__uuidof<ID2D1Factory7>(), (void**)spObject.GetAddressOf());
            return result.SUCCEEDED ? Create(spObject.Get()) : null;
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1Factory7* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Direct2D1.Proxies.D2D1Factory7Proxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1Factory7> spObject = default;
            var result = pUnknown->QueryInterface(__uuidof<ID2D1Factory7>(), (void**)spObject.GetAddressOf());
            return result.SUCCEEDED ? CreateProxy(innerRef, spObject.Get(), proxyOptions) : null;
        }
    }
}
