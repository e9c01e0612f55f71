/*
 * Wraps a native Direct2D transform node pointer in a managed object and exposes its input count.
 * The factory methods build either this wrapper or a proxy from a raw pointer. The Try variants
 * first ask any COM object for the transform-node interface through QueryInterface and return null
 * when it isn't supported. Each native call goes through a short-lived SelfHandle, which checks
 * that the wrapper isn't disposed and keeps it reachable until the call ends. The call is also
 * made while holding the factory lock.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using unsafe ID2D1TransformNodePtr = TerraFX.Interop.DirectX.ID2D1TransformNode*;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1TransformNode>]
internal unsafe class D2D1TransformNode
    : D2D1ThreadUnsafeObject,
    ITransformNode
{
    public D2D1TransformNode(ID2D1TransformNodePtr pObject)
        : base(pObject)
    {
    }

    public int InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            using var selfHandle = AcquireSelfHandle();
            // The handle is taken before the lock, so a disposed wrapper throws before any lock is
            // entered; both are released when the getter returns.
            using var factoryLock = EnterFactoryLock();
            return (int)selfHandle.pD2D1TransformNode->GetInputCount();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static D2D1TransformNode Create(ID2D1TransformNodePtr pObject)
    {
        return new D2D1TransformNode(pObject);
    }

    internal static D2D1TransformNode? TryCreate(IUnknown* pUnknown)
    {
        using var pD2D1TransformNode = new ComPtr<ID2D1TransformNode>();
        // A failed QueryInterface yields null instead of an exception, and the local ComPtr is
        // disposed when the method returns on either path.
        return pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<ID2D1TransformNode>(), (void**)pD2D1TransformNode.GetAddressOf())
            .SUCCEEDED
            ? D2D1TransformNode.Create(pD2D1TransformNode)
            : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        ID2D1TransformNodePtr pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new PaintDotNet.Direct2D1.Proxies.D2D1TransformNodeProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var pD2D1TransformNode = new ComPtr<ID2D1TransformNode>();
        return pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<ID2D1TransformNode>(), (void**)pD2D1TransformNode.GetAddressOf())
            .SUCCEEDED
            ? D2D1TransformNode.CreateProxy(innerRef, pD2D1TransformNode, proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1TransformNode self;

        public ID2D1TransformNodePtr pD2D1TransformNode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1TransformNodePtr)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1TransformNode self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable up to this point, so the garbage collector can't reclaim
            // it while the raw pointer from pD2D1TransformNode is still in use.
            GC.KeepAlive(self);
        }
    }
}
