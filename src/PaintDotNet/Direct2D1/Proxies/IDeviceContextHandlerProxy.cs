/*
 * Wraps an IDeviceContextHandler in a proxy that stands between callers and the real handler. The
 * factory builds a proxy from a generic object ref. Each proxy member first checks that the proxy
 * itself is not disposed, then forwards to InnerRef unchanged. The values the handler returns,
 * such as its device context, target bitmap and factory, are passed back as they are and are not
 * wrapped. Any side effects of a setter or of EnsureCreated and EnsureDestroyed happen in the
 * wrapped handler.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Builds an IDeviceContextHandlerProxy from an object ref. The cast throws
    /// InvalidCastException if the ref does not implement IDeviceContextHandler.
    /// </summary>
    internal sealed class IDeviceContextHandlerProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IDeviceContextHandlerProxy((IDeviceContextHandler)objectRef, proxyOptions);
        }
    }

    internal sealed class IDeviceContextHandlerProxy
        : ObjectRefProxy<IDeviceContextHandler>,
        IDeviceContextHandler
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceContextHandlerProxy(IDeviceContextHandler objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped object is checked once here, so a proxy cannot be built over a handler
            // that is already disposed. Later members call the proxy's own VerifyNotDisposed
            // instead.
            objectRef.VerifyNotDisposed();
        }

        public bool AllowHardwareDevice
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.AllowHardwareDevice;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Forwards the new value only. Whether the handler tears down its device because
                // of the change is decided by the inner object.
                InnerRef.AllowHardwareDevice = value;
            }
        }

        public IDeviceContext DeviceContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Returns the inner handler's context reference directly. It is null whenever the
                // handler has not created its device.
                return InnerRef.DeviceContext;
            }
        }

        public bool IsCreated
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsCreated;
            }
        }

        public bool IsUsingHardwareDevice
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsUsingHardwareDevice;
            }
        }

        public IDeviceBitmap TargetBitmap
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.TargetBitmap;
            }
        }

        public SizeInt32 TargetSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.TargetSize;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // On the inner handler, a change of size may rebuild the device context at once,
                // so this call can do real work.
                InnerRef.TargetSize = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EnsureCreated()
        {
            VerifyNotDisposed();
            InnerRef.EnsureCreated();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EnsureDestroyed()
        {
            VerifyNotDisposed();
            InnerRef.EnsureDestroyed();
        }

        /// <summary>
        /// This is the read-only AllowHardwareDevice of IDeviceContextParameters. InnerRef is cast
        /// so that the inner object's implementation of that interface member is the one reached,
        /// not the read-write property above.
        /// </summary>
        bool IDeviceContextParameters.AllowHardwareDevice
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDeviceContextParameters)InnerRef).AllowHardwareDevice;
            }
        }

        public D3D11CreateDeviceFlag CreateDeviceFlag
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.CreateDeviceFlag;
            }
        }

        public DeviceContextOptions DeviceContextOptions
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.DeviceContextOptions;
            }
        }

        public D3DFeatureLevel MinFeatureLevel
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MinFeatureLevel;
            }
        }

        public IDxgiAdapter PreferredHardwareAdapter
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PreferredHardwareAdapter;
            }
        }

        public BufferPrecisionMask RequiredBufferPrecisions
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RequiredBufferPrecisions;
            }
        }

        public DeviceFeatureMask RequiredDeviceFeatures
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RequiredDeviceFeatures;
            }
        }

        public DxgiFormatMask RequiredDxgiFormats
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RequiredDxgiFormats;
            }
        }

        public DevicePixelFormat TargetPixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.TargetPixelFormat;
            }
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe public HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // The raw pointer is passed straight through. Whatever the inner GetFactory writes to
            // it, and its HRESULT, reach the caller unchanged.
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Being marked obsolete with error set makes any direct call a compile error. The explicit
        /// implementation still forwards, so the interface stays fully implemented.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
