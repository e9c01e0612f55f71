/*
 * Adds the IDXGIOutput1 level to the output wrapper chain, inheriting all behaviour from
 * DxgiOutput and adding no native calls of its own. Its Create, TryCreate and proxy factories
 * mirror DxgiOutput's but query IDXGIOutput1, so TryCreate gives null on objects that don't expose
 * it. AcquireSelfHandle and SelfHandle hide the base versions, so code in this class sees a
 * pDXGIOutput1 pointer.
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
    [ComObjectRefImpl<DirectX.IDXGIOutput1>]
    internal unsafe class DxgiOutput1 : DxgiOutput, IDxgiOutput1
    {
        /// <summary>
        /// IDXGIOutput1 derives from IDXGIOutput, so the cast passed to the base constructor keeps
        /// the same address.
        /// </summary>
        public DxgiOutput1(DirectX.IDXGIOutput1* pObject)
            : base((DirectX.IDXGIOutput*)pObject)
        {
        }

        /// <summary>
        /// Hides DxgiOutput.AcquireSelfHandle; a call made inside this class binds here and yields
        /// the IDXGIOutput1 view.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// No interface check is made, so pObject must really be an IDXGIOutput1.
        /// </summary>
        internal static DxgiOutput1 Create(DirectX.IDXGIOutput1* pObject)
        {
            return new DxgiOutput1(pObject);
        }

        /// <summary>
        /// A failed QueryInterface gives null rather than an exception. The using releases the
        /// queried reference when the method exits.
        /// </summary>
        internal static unsafe DxgiOutput1? TryCreate(Windows.IUnknown* pUnknown)
        {
            using ComPtr<DirectX.IDXGIOutput1> spObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput1>(), (void**)spObject.GetAddressOf()).SUCCEEDED)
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
            DirectX.IDXGIOutput1* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.DxgiOutput1Proxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Like TryCreate, but a successful query is wrapped in a DxgiOutput1Proxy around innerRef.
        /// </summary>
        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            Windows.IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<DirectX.IDXGIOutput1> pObject = default;

            if (pUnknown->QueryInterface(__uuidof<DirectX.IDXGIOutput1>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
            {
                return CreateProxy(innerRef, pObject, proxyOptions);
            }
            else
            {
                return null;
            }
        }

        protected readonly unsafe ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiOutput1 self;
            public DirectX.IDXGIOutput1* pDXGIOutput1
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (DirectX.IDXGIOutput1*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiOutput1 self)
            {
                // Checked on acquire, so a disposed wrapper is caught before its pointer is read.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper alive to the end of the using scope, so the borrowed pointer
                // stays backed.
                GC.KeepAlive(self);
            }
        }
    }
}
