/*
 * Wraps raw ID2D1DrawTransform pointers in D2D1DrawTransform objects or in proxies. Create and
 * CreateProxy expect a pointer that already has that interface. TryCreate and TryCreateProxy query
 * an IUnknown for ID2D1DrawTransform first and return null when QueryInterface fails.
 * AcquireSelfHandle gives the class's members a disposal-checked handle to the native object.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using TerraFX.Interop.DirectX;
using TFXWindows = TerraFX.Interop.Windows.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial class D2D1DrawTransform
    {
        /// <summary>
        /// Builds a SelfHandle, whose constructor throws if this wrapper is already disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

        internal static D2D1DrawTransform Create(ID2D1DrawTransform* pObject)
        {
            return new D2D1DrawTransform(pObject);
        }

        internal static D2D1DrawTransform? TryCreate(IUnknown* pUnknown)
        {
            // The ComPtr keeps the queried reference only until the method returns, when the using
            // releases it; Create wraps the pointer before that happens.
            using var pD2D1RenderInfo = default(ComPtr<ID2D1DrawTransform>);

            return pUnknown->QueryInterface(
                TFXWindows.__uuidof<ID2D1DrawTransform>(),
                (void**)pD2D1RenderInfo.GetAddressOf()).SUCCEEDED
                ? Create(pD2D1RenderInfo.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1DrawTransform* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            // No interface query is made here, so the caller must pass a real ID2D1DrawTransform
            // pointer.
            return new D2D1DrawTransformProxy(
                innerRef,
                pObject,
                proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            // On a failed query the ComPtr stays empty and null is returned without a proxy being
            // built.
            using var pD2D1RenderInfo = default(ComPtr<ID2D1DrawTransform>);

            return pUnknown->QueryInterface(
                TFXWindows.__uuidof<ID2D1DrawTransform>(),
                (void**)pD2D1RenderInfo.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pD2D1RenderInfo.Get(), proxyOptions)
                : null;
        }
    }
}
