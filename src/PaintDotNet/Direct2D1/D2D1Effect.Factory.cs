/*
 * Wraps raw ID2D1Effect pointers in D2D1Effect objects or in proxies. Create and CreateProxy
 * expect a pointer that already has that interface. TryCreate and TryCreateProxy query an IUnknown
 * for ID2D1Effect first and return null when the query fails. AcquireSelfHandle gives the class's
 * members a disposal-checked route to the native effect.
 */
using PaintDotNet.Direct2D1.Proxies;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TFXWindows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial class D2D1Effect
    {
        /// <summary>
        /// Builds a SelfHandle, whose constructor throws if this wrapper is disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

        internal static D2D1Effect Create(ID2D1Effect* pObject)
        {
            return new D2D1Effect(pObject);
        }

        internal static D2D1Effect? TryCreate(IUnknown* pUnknown)
        {
            // The queried reference lives in this ComPtr until return, when the using releases it;
            // Create wraps the pointer before then.
            using var pD2D1Effect = default(ComPtr<ID2D1Effect>);

            return pUnknown->QueryInterface(
                TFXWindows.__uuidof<ID2D1Effect>(),
                (void**)pD2D1Effect.GetAddressOf()).SUCCEEDED
                ? Create(pD2D1Effect.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1Effect* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            // No interface query is done here, so the pointer must already be an ID2D1Effect.
            return new D2D1EffectProxy(
                innerRef,
                pObject,
                proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pD2D1Effect = default(ComPtr<ID2D1Effect>);

            return pUnknown->QueryInterface(
                TFXWindows.__uuidof<ID2D1Effect>(),
                (void**)pD2D1Effect.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pD2D1Effect.Get(), proxyOptions)
                : null;
        }
    }
}
