/*
 * Wraps a native Direct2D bounds adjustment transform node so managed code can read and set its
 * output rectangle. Each property accessor first acquires a SelfHandle, which rejects a disposed
 * wrapper and exposes the raw interface pointer, then enters the factory lock before calling the
 * native getter or setter. Create and TryCreate build the wrapper, with TryCreate returning null
 * when the object lacks the interface, and the CreateProxy pair does the same for proxy objects.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<ID2D1BoundsAdjustmentTransform>]
internal class D2D1BoundsAdjustmentTransform
    : D2D1TransformNode,
      IBoundsAdjustmentTransform
{
    /// <inheritdoc cref="D2D1Resource.D2D1Resource(ID2D1Resource*)"/>
    public unsafe D2D1BoundsAdjustmentTransform(ID2D1BoundsAdjustmentTransform* pObject)
        : base((ID2D1TransformNode*)pObject)
    {
    }

    /// <inheritdoc/>
    public unsafe RectInt32 OutputRect
    {
        get
        {
            // The handle is declared before the lock, so it is disposed after the lock scope ends
            // and keeps this wrapper reachable for the whole native call.
            using var selfHandle = AcquireSelfHandle();
            using var lockScope = EnterFactoryLock();

            RECT outputBounds;
            selfHandle.pD2D1BoundsAdjustmentTransform->GetOutputBounds(&outputBounds);
            return (RectInt32)CastOperators.__cast(in outputBounds);
        }

        set
        {
            using var selfHandle = AcquireSelfHandle();
            using var lockScope = EnterFactoryLock();

            // The managed rectangle is converted into a native RECT on the stack so that its
            // address can be passed to SetOutputBounds.
            RECT outputBounds = (RECT)CastOperators.__cast(in value);
            selfHandle.pD2D1BoundsAdjustmentTransform->SetOutputBounds(&outputBounds);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <devdoc>
    /// This constructor is the designated way to get a new instance.
    ///
    /// This object takes ownership of pObject. The caller should Dispose() it, not Release() it.
    /// </devdoc>
    internal static unsafe D2D1BoundsAdjustmentTransform Create(ID2D1BoundsAdjustmentTransform* pObject) => new(pObject);

    /// <devdoc>
    /// This method ensures the given object is the correct version.
    /// It will return the new instance if pUnknown is the correct type, or null if it is not.
    /// </devdoc>
    internal static unsafe D2D1BoundsAdjustmentTransform? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1BoundsAdjustmentTransform> pObject = default;

        {
            // A failed QueryInterface means the object does not implement this interface, and that
            // is reported as null rather than as an exception.
            HRESULT hr = pUnknown->QueryInterface(Windows.__uuidof<ID2D1BoundsAdjustmentTransform>(), (void**)pObject.GetAddressOf());
            return hr.SUCCEEDED ? Create(pObject.Get()) : null;
        }
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1BoundsAdjustmentTransform* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D2D1BoundsAdjustmentTransformProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1BoundsAdjustmentTransform> pObject = default;

        {
            HRESULT hr = pUnknown->QueryInterface(Windows.__uuidof<ID2D1BoundsAdjustmentTransform>(), (void**)pObject.GetAddressOf());
            return hr.SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
        }
    }

    /// <summary>
    /// As a ref struct it cannot be stored on the heap, so it lives only for the scope of the
    /// member that acquires it.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1BoundsAdjustmentTransform self;

        public unsafe ID2D1BoundsAdjustmentTransform* pD2D1BoundsAdjustmentTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1BoundsAdjustmentTransform*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1BoundsAdjustmentTransform self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeping self reachable until here stops the garbage collector from collecting the
            // wrapper while the pointer obtained without AddRef is still in use.
            GC.KeepAlive(self);
        }
    }
}
