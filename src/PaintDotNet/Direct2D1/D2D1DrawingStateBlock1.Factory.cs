/*
 * Wraps raw ID2D1DrawingStateBlock1 pointers in D2D1DrawingStateBlock1 objects or in proxies.
 * Create and CreateProxy take a pointer that already has that interface. TryCreate and
 * TryCreateProxy first query an IUnknown for ID2D1DrawingStateBlock1 and return null when it is
 * not supported. AcquireSelfHandle is the checked way the class's members reach the native object.
 */
using PaintDotNet.Direct2D1.Proxies;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TFXWindows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial class D2D1DrawingStateBlock1
    {
        /// <summary>
        /// Builds a SelfHandle, which throws at construction if this wrapper is disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

        internal static D2D1DrawingStateBlock1 Create(ID2D1DrawingStateBlock1* pObject)
        {
            return new D2D1DrawingStateBlock1(pObject);
        }

        internal static D2D1DrawingStateBlock1? TryCreate(IUnknown* pUnknown)
        {
            // The queried reference stays in this ComPtr only until return, when the using
            // releases it; Create wraps the pointer while it is still held.
            using var pD2D1DrawingStateBlock1 = default(ComPtr<ID2D1DrawingStateBlock1>);

            return pUnknown->QueryInterface(
                TFXWindows.__uuidof<ID2D1DrawingStateBlock1>(),
                (void**)pD2D1DrawingStateBlock1.GetAddressOf()).SUCCEEDED
                ? Create(pD2D1DrawingStateBlock1.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1DrawingStateBlock1* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            // Takes the pointer without querying it, so it must already be an
            // ID2D1DrawingStateBlock1.
            return new D2D1DrawingStateBlock1Proxy(
                innerRef,
                pObject,
                proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pD2D1DrawingStateBlock1 = default(ComPtr<ID2D1DrawingStateBlock1>);

            return pUnknown->QueryInterface(
                TFXWindows.__uuidof<ID2D1DrawingStateBlock1>(),
                (void**)pD2D1DrawingStateBlock1.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pD2D1DrawingStateBlock1.Get(), proxyOptions)
                : null;
        }
    }
}
