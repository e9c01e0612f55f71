/*
 * Wraps raw ID2D1DrawInfo pointers in D2D1DrawInfo objects or in proxies. Create and CreateProxy
 * take a pointer that already has that interface. TryCreate and TryCreateProxy first ask an
 * IUnknown for ID2D1DrawInfo through QueryInterface and return null when the object does not
 * support it, so callers can probe any COM object. AcquireSelfHandle is what the class's members
 * call before they touch the native object.
 */
using PaintDotNet.Direct2D1.Proxies;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TFXWindows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial class D2D1DrawInfo
    {
        /// <summary>
        /// Builds a SelfHandle, whose constructor throws if this wrapper is already disposed; the
        /// handle is meant to be disposed at the end of the calling scope.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

        internal static D2D1DrawInfo Create(ID2D1DrawInfo* pObject)
        {
            return new D2D1DrawInfo(pObject);
        }

        internal static D2D1DrawInfo? TryCreate(IUnknown* pUnknown)
        {
            // The queried reference lives in this ComPtr only until the method returns, when the
            // using releases it; Create wraps the pointer while it is still held.
            using var pD2D1DrawInfo = default(ComPtr<ID2D1DrawInfo>);

            return pUnknown->QueryInterface(
                TFXWindows.__uuidof<ID2D1DrawInfo>(),
                (void**)pD2D1DrawInfo.GetAddressOf()).SUCCEEDED
                ? Create(pD2D1DrawInfo.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1DrawInfo* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            // No QueryInterface is done here, so the caller must already hold an ID2D1DrawInfo
            // pointer; innerRef and the options are handed to the proxy unchanged.
            return new D2D1DrawInfoProxy(
                innerRef,
                pObject,
                proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pD2D1DrawInfo = default(ComPtr<ID2D1DrawInfo>);

            return pUnknown->QueryInterface(
                TFXWindows.__uuidof<ID2D1DrawInfo>(),
                (void**)pD2D1DrawInfo.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pD2D1DrawInfo.Get(), proxyOptions)
                : null;
        }
    }
}
