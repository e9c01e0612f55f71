/*
 * Wraps the Direct2D multithread interface, which reports whether the factory is multithread
 * protected and lets callers enter and leave the Direct2D lock. Enter and Leave are separate
 * calls, so the caller must pair them itself. D2D1MultithreadLockScope offers a scoped form of the
 * same pairing on a raw pointer. Every member first acquires a SelfHandle, so calls on a disposed
 * wrapper are stopped before reaching native code.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1Multithread>]
internal class D2D1Multithread
    : ComObjectRef,
      IDirect2DMultithread,
      IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    public unsafe D2D1Multithread(ID2D1Multithread* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// The native getter returns a BOOL, which converts to the managed bool that is returned here.
    /// </summary>
    public unsafe bool IsMultithreadProtected
    {
        get
        {
            using var self = AcquireSelfHandle();

            return self.pD2D1Multithread->GetMultithreadProtected();
        }
    }

    /// <summary>
    /// Each Enter call must be matched by a Leave call. A missed Leave leaves the Direct2D lock
    /// held for other threads.
    /// </summary>
    public unsafe void Enter()
    {
        using var self = AcquireSelfHandle();

        self.pD2D1Multithread->Enter();
    }

    /// <summary>
    /// Leave calls the native Leave only. Nothing here tracks whether Enter was called first.
    /// </summary>
    public unsafe void Leave()
    {
        using var self = AcquireSelfHandle();

        self.pD2D1Multithread->Leave();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D2D1Multithread Create(ID2D1Multithread* pObject) => new(pObject);

    internal static unsafe D2D1Multithread? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1Multithread> imaging = default;

        // Returns null when the object does not expose ID2D1Multithread.
        return pUnknown->QueryInterface(__uuidof<ID2D1Multithread>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? Create(imaging.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1Multithread* pObject, ObjectRefProxyOptions proxyOptions)
        => new D2D1MultithreadProxy(innerRef, pObject, proxyOptions);

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1Multithread> imaging = default;

        return pUnknown->QueryInterface(__uuidof<ID2D1Multithread>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, imaging.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1Multithread self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1Multithread self)
        {
            // Disposal is checked before the borrowed pointer can be obtained through
            // pD2D1Multithread.
            self.VerifyNotDisposed();

            this.self = self;
        }

        public unsafe ID2D1Multithread* pD2D1Multithread
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Multithread*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
