/*
 * Wraps a native Direct2D concrete-transform object, exposing whether its output is cached and
 * what precision and channel depth its output buffer uses. Both setters take a SelfHandle that
 * rejects a disposed wrapper and keeps it reachable, then call the native method inside the
 * factory lock. TryCreate and TryCreateProxy return null when the IUnknown does not expose the
 * concrete-transform interface.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1ConcreteTransform>]
internal unsafe class D2D1ConcreteTransform
    : D2D1TransformNode,
        IConcreteTransform
{
    public D2D1ConcreteTransform(TerraFX.Interop.DirectX.ID2D1ConcreteTransform* pObject)
        : base((ID2D1TransformNode*)pObject)
    {
    }

    public void SetCached(bool isCached)
    {
        using var selfHandle = AcquireSelfHandle();

        using (EnterFactoryLock())
        {
            // The native SetCached returns nothing, so unlike SetOutputBuffer there is no HRESULT
            // to check.
            selfHandle.pD2D1ConcreteTransform->SetCached((BOOL)isCached);
        }
    }

    public void SetOutputBuffer(
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth)
    {
        using var selfHandle = AcquireSelfHandle();

        using (EnterFactoryLock())
        {
            // Both enums are cast straight to their native counterparts, so their numeric values
            // have to match; no range check happens here.
            HRESULT result = selfHandle.pD2D1ConcreteTransform->SetOutputBuffer(
                (TerraFX.Interop.DirectX.D2D1_BUFFER_PRECISION)bufferPrecision,
                (TerraFX.Interop.DirectX.D2D1_CHANNEL_DEPTH)channelDepth);

            // ThrowOnError runs inside the lock, so the lock is released as the exception leaves
            // the using block.
            result.ThrowOnError();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static D2D1ConcreteTransform Create(TerraFX.Interop.DirectX.ID2D1ConcreteTransform* pObject)
    {
        return new D2D1ConcreteTransform(pObject);
    }

    internal static D2D1ConcreteTransform TryCreate(TerraFX.Interop.Windows.IUnknown* pUnknown)
    {
        using ComPtr<ID2D1ConcreteTransform> pConcreteTransform = default;
        // A failed query leaves the ComPtr empty and yields null; on success the using releases
        // the query's reference once the method returns.
        HRESULT hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<ID2D1ConcreteTransform>(),
            (void**)pConcreteTransform.GetAddressOf());
        return hr.SUCCEEDED ? Create(pConcreteTransform.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.ID2D1ConcreteTransform* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D2D1ConcreteTransformProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy TryCreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.Windows.IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1ConcreteTransform> pConcreteTransform = default;
        HRESULT hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<ID2D1ConcreteTransform>(),
            (void**)pConcreteTransform.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pConcreteTransform.Get(), proxyOptions) : null;
    }

    /// <summary>
    /// Disposing the handle calls GC.KeepAlive so the wrapper stays reachable for as long as the
    /// unreferenced native pointer is in use.
    /// </summary>
    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1ConcreteTransform self;

        public ID2D1ConcreteTransform* pD2D1ConcreteTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1ConcreteTransform*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1ConcreteTransform self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
