/*
 * Wraps a native ICompositorDesktopInterop pointer in a managed ComObjectRef whose one operation
 * creates a WinRT DesktopWindowTarget for a window handle. Callers holding an arbitrary IUnknown
 * use TryCreate or TryCreateProxy, which query for the interface and return null when it is
 * unsupported. Create and CreateProxy take a pointer already of that type.
 * CreateDesktopWindowTarget reaches the native object only through a SelfHandle. The handle first
 * checks that the wrapper is not disposed, then keeps it reachable until the native call and the
 * marshalling finish.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using TerraFX.Interop.WinRT;
using WinRT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Composition
{
    using Windows = global::Windows;
    [ComObjectRefImpl<TerraFX.Interop.WinRT.ICompositorDesktopInterop>]
    internal unsafe class CompositorDesktopInterop
        : ComObjectRef
        , ICompositorDesktopInterop
    {
        public CompositorDesktopInterop(TerraFX.Interop.WinRT.ICompositorDesktopInterop* pObject)
            : base((IUnknown*)pObject)
        {
        }

        public Windows.UI.Composition.Desktop.DesktopWindowTarget CreateDesktopWindowTarget(
            nint hwnd,
            bool isTopmost)
        {
            // Disposing the handle at the end of this method keeps this wrapper alive, so
            // finalization cannot release the borrowed native pointer while the call below is
            // still using it.
            using var pObjectHandle = this.AcquireSelfHandle();
            using var targetPlus = new ComPtr<IDesktopWindowTarget>();

            // ThrowOnError turns a failing HRESULT into an exception, so a failed call never
            // returns a target.
            pObjectHandle.pCompositorDesktopInterop->CreateDesktopWindowTarget(
                (HWND)hwnd,
                isTopmost,
                targetPlus.GetAddressOf()).ThrowOnError();

            // The raw pointer is wrapped as a projected WinRT object before targetPlus goes out of
            // scope and releases the reference it received.
            return MarshalInspectable<Windows.UI.Composition.Desktop.DesktopWindowTarget>.FromAbi((nint)targetPlus.Get());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static CompositorDesktopInterop Create(TerraFX.Interop.WinRT.ICompositorDesktopInterop* pObject)
        {
            return new CompositorDesktopInterop(pObject);
        }

        internal static CompositorDesktopInterop? TryCreate(IUnknown* pUnknown)
        {
            using var interopPlus = new ComPtr<TerraFX.Interop.WinRT.ICompositorDesktopInterop>();
            // If QueryInterface fails because the object lacks the interface, the method returns
            // null instead of throwing.
            HRESULT hr = pUnknown->QueryInterface(
                __uuidof<TerraFX.Interop.WinRT.ICompositorDesktopInterop>(),
                (void**)interopPlus.GetAddressOf());
            return hr.SUCCEEDED ? Create(interopPlus.Get()) : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef? innerRef,
            TerraFX.Interop.WinRT.ICompositorDesktopInterop* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.CompositorDesktopInteropProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef? innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var interopPlus = new ComPtr<TerraFX.Interop.WinRT.ICompositorDesktopInterop>();
            // This is the same query as TryCreate, but success yields a proxy that carries
            // innerRef and proxyOptions instead of a plain wrapper.
            HRESULT hr = pUnknown->QueryInterface(
                __uuidof<TerraFX.Interop.WinRT.ICompositorDesktopInterop>(),
                (void**)interopPlus.GetAddressOf());
            return hr.SUCCEEDED ? CreateProxy(innerRef, interopPlus.Get(), proxyOptions) : null;
        }

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly CompositorDesktopInterop self;

            public TerraFX.Interop.WinRT.ICompositorDesktopInterop* pCompositorDesktopInterop
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.WinRT.ICompositorDesktopInterop*)this.self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(CompositorDesktopInterop self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(this.self);
            }
        }
    }
}
