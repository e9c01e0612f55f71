/*
 * Wraps a native IDXGIOutput pointer as a managed object built on DxgiObject, and is the base that
 * DxgiOutput1 through DxgiOutput5 extend. Create and CreateProxy take a pointer already of the
 * right type. TryCreate and TryCreateProxy start from any IUnknown and use QueryInterface,
 * returning null when the interface is absent. Members reach the native object through a
 * SelfHandle taken from AcquireSelfHandle and disposed at the end of a using scope.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using static TerraFX.Interop.DirectX.DXGI;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi
{
    using Windows = TerraFX.Interop.Windows;
    using DirectX = TerraFX.Interop.DirectX;
    [ComObjectRefImpl<DirectX.IDXGIOutput>]
    internal unsafe partial class DxgiOutput : DxgiObject, IDxgiOutput
    {
        private DxgiOutputDescription description;

        /// <summary>
        /// IDXGIOutput derives from IDXGIObject, so the upcast for the base constructor keeps the
        /// same address.
        /// </summary>
        public DxgiOutput(DirectX.IDXGIOutput* pObject)
            : base((DirectX.IDXGIObject*)pObject)
        {
        }

        /// <summary>
        /// Derived classes hide this with their own version, so code in each class gets the handle
        /// typed for its own interface level.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DxgiOutput Create(DirectX.IDXGIOutput* pObject)
        {
            return new DxgiOutput(pObject);
        }

        /// <summary>
        /// The using on spObject releases the reference that QueryInterface added once the method
        /// exits, on the success path and the null path alike.
        /// </summary>
        internal static unsafe DxgiOutput? TryCreate(Windows.IUnknown* pUnknown)
        {
            using ComPtr<DirectX.IDXGIOutput> spObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput>(), (void**)spObject.GetAddressOf()).SUCCEEDED)
            {
                return Create(spObject);
            }
            else
            {
                return null;
            }
        }

        internal static unsafe IObjectRefProxy CreateProxy(
           IObjectRef innerRef,
           DirectX.IDXGIOutput* pObject,
           ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.DxgiOutputProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Same query as TryCreate, but on success the pointer is wrapped in a DxgiOutputProxy
        /// around innerRef instead of a plain DxgiOutput.
        /// </summary>
        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            Windows.IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<DirectX.IDXGIOutput> pObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
            {
                return CreateProxy(innerRef, pObject, proxyOptions);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Borrowed view of the native pointer for one call. The constructor checks that the
        /// wrapper is not disposed, and Dispose keeps the wrapper reachable until the using scope
        /// ends.
        /// </summary>
        protected readonly unsafe ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiOutput self;
            /// <summary>
            /// Read without AddRef, so it is valid only while the handle is in scope; don't store
            /// it beyond the using block.
            /// </summary>
            public DirectX.IDXGIOutput* pDXGIOutput
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DirectX.IDXGIOutput*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiOutput self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // GC.KeepAlive keeps the wrapper from being collected before this point, even
                // though only the raw pointer was used after the handle was made.
                GC.KeepAlive(self);
            }
        }
    }
}
