/*
 * Wraps a native IDXGIAdapter3 and adds a query for video memory use on one adapter node and
 * memory segment group. The query borrows the native pointer through this level's SelfHandle and
 * wraps the call in a trace event. It turns a failed HRESULT into an exception and reinterprets
 * the native result struct as the managed one. Factories follow the lower levels: wrap a known
 * pointer, query an IUnknown and return null on failure, or build a DxgiAdapter3Proxy.
 */
using System;
using System.Runtime.CompilerServices;

using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi
{
    /// <summary>
    /// Unlike the neighbouring levels, this class is not partial and declares no description field
    /// of its own.
    /// </summary>
    [ComObjectRefImpl<IDXGIAdapter3>]
    internal unsafe class DxgiAdapter3 : DxgiAdapter2, IDxgiAdapter3
    {
        public DxgiAdapter3(IDXGIAdapter3* pObject)
            : base((IDXGIAdapter2*)pObject)
        {
        }

        public DxgiQueryVideoMemoryInfo QueryVideoMemoryInfo(int nodeIndex, DxgiMemorySegmentGroup memorySegmentGroup)
        {
            // Acquired before the trace event begins, so a disposed wrapper fails before any event
            // is recorded; the usings end in reverse order, closing the trace first.
            using var self = AcquireSelfHandle();

            using var d = Systrace.BeginEvent("DxgiAdapter3::QueryVideoMemoryInfo");

            // Left uninitialized; it is read only after ThrowOnError returns, which happens only
            // when the native call succeeded.
            DXGI_QUERY_VIDEO_MEMORY_INFO dxgiMemqVideoMemoryInfo;
            // The unchecked cast keeps the bit pattern, so nodeIndex -1 becomes 4294967295 instead
            // of throwing. The segment group is passed by numeric value, so the managed enum
            // values must match DXGI_MEMORY_SEGMENT_GROUP.
            self.pDXGIAdapter3->QueryVideoMemoryInfo(
                unchecked((uint)nodeIndex),
                (DXGI_MEMORY_SEGMENT_GROUP)memorySegmentGroup,
                &dxgiMemqVideoMemoryInfo
            ).ThrowOnError();

            // BitCast copies the bits unchanged, which requires both structs to have the same size
            // and field layout; .NET throws NotSupportedException when the sizes differ.
            return Unsafe.BitCast<DXGI_QUERY_VIDEO_MEMORY_INFO, DxgiQueryVideoMemoryInfo>(dxgiMemqVideoMemoryInfo);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        protected new readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DxgiAdapter3 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DxgiAdapter3 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            public IDXGIAdapter3* pDXGIAdapter3
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDXGIAdapter3*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }

        internal static DxgiAdapter3 Create(IDXGIAdapter3* pObject)
        {
            return new DxgiAdapter3(pObject);
        }

        // For COM objects that might not expose the native type (e.g. the caller does not know)
        internal static new DxgiAdapter3? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDXGIAdapter3> pNativeObject = default;
            if (pUnknown->QueryInterface(__uuidof<IDXGIAdapter3>(), (void**)pNativeObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            return Create(pNativeObject.Get());
        }

        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIAdapter3* pObject, ObjectRefProxyOptions proxyOptions)
        {
            var result = new DxgiAdapter3Proxy(innerRef, pObject, proxyOptions);
            return result;
        }

        // For COM objects that might not expose the native type (e.g. the caller does not know)
        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDXGIAdapter3> pNativeObject = default;
            if (pUnknown->QueryInterface(__uuidof<IDXGIAdapter3>(), (void**)pNativeObject.GetAddressOf()).FAILED)
            {
                return null;
            }

            var result = CreateProxy(innerRef, pNativeObject.Get(), proxyOptions);
            return result;
        }

        long? IDxgiAdapter.CheckInterfaceSupport(in Guid interfaceName)
        {
            return CheckInterfaceSupport(in interfaceName);
        }
    }
}
