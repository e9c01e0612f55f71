/*
 * Wraps a native Direct2D offset transform node and exposes its integer pixel offset as a read and
 * write property. Unlike the brush wrapper, both property accessors hold the lock returned by
 * EnterFactoryLock around the native call. The lock is taken after the SelfHandle, so disposal is
 * checked before any locking. Static factories create the wrapper or an IObjectRefProxy from a
 * typed pointer or from an IUnknown pointer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Direct2D1.Primitives;
using PaintDotNet.Direct2D1.Styles;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using D2D1 = TerraFX.Interop.DirectX.D2D1;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1OffsetTransform>]
internal class D2D1OffsetTransform
    : D2D1TransformNode,
      IOffsetTransform,
      ITransformNode,
      IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    /// <summary>
    /// The pointer is passed to the base as ID2D1TransformNode*, which is the interface
    /// ID2D1OffsetTransform derives from.
    /// </summary>
    public unsafe D2D1OffsetTransform(ID2D1OffsetTransform* pObject)
        : base((ID2D1TransformNode*)pObject)
    {
    }

    public unsafe Point2Int32 Offset
    {
        get
        {
            using var self = AcquireSelfHandle();
            // The using declarations are disposed in reverse order, so the factory lock is
            // released before the SelfHandle runs GC.KeepAlive. Both are released before the value
            // is handed back to the caller.
            using var lockScope = EnterFactoryLock();

            // The native POINT holds two 32-bit integers, and BitCast reuses those bits as the
            // managed point without converting any fields.
            return Unsafe.BitCast<POINT, Point2Int32>(self.pD2D1OffsetTransform->GetOffset());
        }

        set
        {
            using var self = AcquireSelfHandle();
            // The setter takes the lock the same way as the getter, so reads and writes of the
            // offset happen under the same lock.
            using var lockScope = EnterFactoryLock();

            self.pD2D1OffsetTransform->SetOffset(Unsafe.BitCast<Point2Int32, POINT>(value));
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D2D1OffsetTransform Create(ID2D1OffsetTransform* pObject) => new(pObject);

    internal static unsafe D2D1OffsetTransform? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1OffsetTransform> imaging = default;

        // When the query fails the method returns null. The ComPtr releases any reference it holds
        // as the method exits.
        return pUnknown->QueryInterface(__uuidof<ID2D1OffsetTransform>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? Create(imaging.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1OffsetTransform* pObject, ObjectRefProxyOptions proxyOptions)
        => new Proxies.D2D1OffsetTransformProxy(innerRef, pObject, proxyOptions);

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1OffsetTransform> imaging = default;

        // This follows the TryCreate pattern, but a successful query produces a
        // D2D1OffsetTransformProxy around innerRef.
        return pUnknown->QueryInterface(__uuidof<ID2D1OffsetTransform>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, imaging.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1OffsetTransform self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1OffsetTransform self)
        {
            // If the wrapper is disposed, the check fails here before the offset accessors reach
            // EnterFactoryLock or native code.
            self.VerifyNotDisposed();

            this.self = self;
        }

        public unsafe ID2D1OffsetTransform* pD2D1OffsetTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1OffsetTransform*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
