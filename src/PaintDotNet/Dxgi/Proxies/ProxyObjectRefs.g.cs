using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class IDxgiSwapChain1Proxy
        : ObjectRefProxy<IDxgiSwapChain1>
        , IDxgiSwapChain1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public
        IDxgiSwapChain1Proxy(
            IDxgiSwapChain1 objectRef,
            ObjectRefProxyOptions proxyOptions
        )
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }
        public PaintDotNet.Imaging.ColorRgba128Float BackgroundColor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BackgroundColor;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.BackgroundColor = value;
            }
        }
        public DxgiSwapChainDescription1 Description1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Description1;
            }
        }
        public nint Hwnd
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Hwnd;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
        {
            VerifyNotDisposed();
            InnerRef.Present1(syncInterval, presentFlags, in presentParameters);
        }
        public DxgiSwapChainDescription Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain)InnerRef).Description;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetBuffer(int buffer, Type interfaceType)
        {
            VerifyNotDisposed();
            return ((IDxgiSwapChain)InnerRef).GetBuffer(buffer, interfaceType);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Present(int syncInterval, DxgiPresent flags)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain)InnerRef).Present(syncInterval, flags);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ResizeBuffers(int bufferCount, int width, int height, DxgiFormat newFormat, DxgiSwapChainFlags swapChainFlags)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain)InnerRef).ResizeBuffers(bufferCount, width, height, newFormat, swapChainFlags);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetDevice()
        {
            VerifyNotDisposed();
            return ((IDxgiDeviceSubObject)InnerRef).GetDevice();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetParent()
        {
            VerifyNotDisposed();
            return ((IDxgiObject)InnerRef).GetParent();
        }
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
        void IDxgiSwapChain1.Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
        {
            this.Present1(syncInterval, presentFlags, in presentParameters);
        }
    }
    internal sealed class IDxgiSwapChain2ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IDxgiSwapChain2Proxy((IDxgiSwapChain2)objectRef, proxyOptions);
        }
    }
    internal sealed class IDxgiSwapChain2Proxy
        : ObjectRefProxy<IDxgiSwapChain2>
        , IDxgiSwapChain2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public
        IDxgiSwapChain2Proxy(
            IDxgiSwapChain2 objectRef,
            ObjectRefProxyOptions proxyOptions
        )
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }
        public int MaximumFrameLatency
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaximumFrameLatency;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.MaximumFrameLatency = value;
            }
        }
        public PaintDotNet.Rendering.SizeInt32 SourceSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SourceSize;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.SourceSize = value;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public WaitHandle TryGetFrameLatencyWaitableObject()
        {
            VerifyNotDisposed();
            return InnerRef.TryGetFrameLatencyWaitableObject();
        }
        public PaintDotNet.Imaging.ColorRgba128Float BackgroundColor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain1)InnerRef).BackgroundColor;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((IDxgiSwapChain1)InnerRef).BackgroundColor = value;
            }
        }
        public DxgiSwapChainDescription1 Description1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain1)InnerRef).Description1;
            }
        }
        public nint Hwnd
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain1)InnerRef).Hwnd;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain1)InnerRef).Present1(syncInterval, presentFlags, in presentParameters);
        }
        public DxgiSwapChainDescription Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain)InnerRef).Description;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetBuffer(int buffer, Type interfaceType)
        {
            VerifyNotDisposed();
            return ((IDxgiSwapChain)InnerRef).GetBuffer(buffer, interfaceType);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Present(int syncInterval, DxgiPresent flags)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain)InnerRef).Present(syncInterval, flags);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ResizeBuffers(int bufferCount, int width, int height, DxgiFormat newFormat, DxgiSwapChainFlags swapChainFlags)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain)InnerRef).ResizeBuffers(bufferCount, width, height, newFormat, swapChainFlags);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetDevice()
        {
            VerifyNotDisposed();
            return ((IDxgiDeviceSubObject)InnerRef).GetDevice();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetParent()
        {
            VerifyNotDisposed();
            return ((IDxgiObject)InnerRef).GetParent();
        }
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
        void IDxgiSwapChain1.Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
        {
            this.Present1(syncInterval, presentFlags, in presentParameters);
        }
    }
    internal sealed class IDxgiSwapChain3ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IDxgiSwapChain3Proxy((IDxgiSwapChain3)objectRef, proxyOptions);
        }
    }
    internal sealed class IDxgiSwapChain3Proxy
        : ObjectRefProxy<IDxgiSwapChain3>
        , IDxgiSwapChain3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public
        IDxgiSwapChain3Proxy(
            IDxgiSwapChain3 objectRef,
            ObjectRefProxyOptions proxyOptions
        )
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }
        public int CurrentBackBufferIndex
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.CurrentBackBufferIndex;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiSwapChainColorSpaceSupportFlags CheckColorSpaceSupport(DxgiColorSpace colorSpace)
        {
            VerifyNotDisposed();
            return InnerRef.CheckColorSpaceSupport(colorSpace);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetColorSpace(DxgiColorSpace colorSpace)
        {
            VerifyNotDisposed();
            InnerRef.SetColorSpace(colorSpace);
        }
        public int MaximumFrameLatency
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain2)InnerRef).MaximumFrameLatency;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((IDxgiSwapChain2)InnerRef).MaximumFrameLatency = value;
            }
        }
        public PaintDotNet.Rendering.SizeInt32 SourceSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain2)InnerRef).SourceSize;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((IDxgiSwapChain2)InnerRef).SourceSize = value;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public WaitHandle TryGetFrameLatencyWaitableObject()
        {
            VerifyNotDisposed();
            return ((IDxgiSwapChain2)InnerRef).TryGetFrameLatencyWaitableObject();
        }
        public PaintDotNet.Imaging.ColorRgba128Float BackgroundColor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain1)InnerRef).BackgroundColor;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((IDxgiSwapChain1)InnerRef).BackgroundColor = value;
            }
        }
        public DxgiSwapChainDescription1 Description1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain1)InnerRef).Description1;
            }
        }
        public nint Hwnd
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain1)InnerRef).Hwnd;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain1)InnerRef).Present1(syncInterval, presentFlags, in presentParameters);
        }
        public DxgiSwapChainDescription Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain)InnerRef).Description;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetBuffer(int buffer, Type interfaceType)
        {
            VerifyNotDisposed();
            return ((IDxgiSwapChain)InnerRef).GetBuffer(buffer, interfaceType);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Present(int syncInterval, DxgiPresent flags)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain)InnerRef).Present(syncInterval, flags);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ResizeBuffers(int bufferCount, int width, int height, DxgiFormat newFormat, DxgiSwapChainFlags swapChainFlags)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain)InnerRef).ResizeBuffers(bufferCount, width, height, newFormat, swapChainFlags);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetDevice()
        {
            VerifyNotDisposed();
            return ((IDxgiDeviceSubObject)InnerRef).GetDevice();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetParent()
        {
            VerifyNotDisposed();
            return ((IDxgiObject)InnerRef).GetParent();
        }
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
        void IDxgiSwapChain1.Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
        {
            this.Present1(syncInterval, presentFlags, in presentParameters);
        }
    }
    internal sealed class IDxgiSwapChain4ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IDxgiSwapChain4Proxy((IDxgiSwapChain4)objectRef, proxyOptions);
        }
    }
    internal sealed class IDxgiSwapChain4Proxy
        : ObjectRefProxy<IDxgiSwapChain4>
        , IDxgiSwapChain4
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public
        IDxgiSwapChain4Proxy(
            IDxgiSwapChain4 objectRef,
            ObjectRefProxyOptions proxyOptions
        )
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }
        public int CurrentBackBufferIndex
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain3)InnerRef).CurrentBackBufferIndex;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiSwapChainColorSpaceSupportFlags CheckColorSpaceSupport(DxgiColorSpace colorSpace)
        {
            VerifyNotDisposed();
            return ((IDxgiSwapChain3)InnerRef).CheckColorSpaceSupport(colorSpace);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetColorSpace(DxgiColorSpace colorSpace)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain3)InnerRef).SetColorSpace(colorSpace);
        }
        public int MaximumFrameLatency
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain2)InnerRef).MaximumFrameLatency;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((IDxgiSwapChain2)InnerRef).MaximumFrameLatency = value;
            }
        }
        public PaintDotNet.Rendering.SizeInt32 SourceSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain2)InnerRef).SourceSize;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((IDxgiSwapChain2)InnerRef).SourceSize = value;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public WaitHandle TryGetFrameLatencyWaitableObject()
        {
            VerifyNotDisposed();
            return ((IDxgiSwapChain2)InnerRef).TryGetFrameLatencyWaitableObject();
        }
        public PaintDotNet.Imaging.ColorRgba128Float BackgroundColor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain1)InnerRef).BackgroundColor;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((IDxgiSwapChain1)InnerRef).BackgroundColor = value;
            }
        }
        public DxgiSwapChainDescription1 Description1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain1)InnerRef).Description1;
            }
        }
        public nint Hwnd
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain1)InnerRef).Hwnd;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain1)InnerRef).Present1(syncInterval, presentFlags, in presentParameters);
        }
        public DxgiSwapChainDescription Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IDxgiSwapChain)InnerRef).Description;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetBuffer(int buffer, Type interfaceType)
        {
            VerifyNotDisposed();
            return ((IDxgiSwapChain)InnerRef).GetBuffer(buffer, interfaceType);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Present(int syncInterval, DxgiPresent flags)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain)InnerRef).Present(syncInterval, flags);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ResizeBuffers(int bufferCount, int width, int height, DxgiFormat newFormat, DxgiSwapChainFlags swapChainFlags)
        {
            VerifyNotDisposed();
            ((IDxgiSwapChain)InnerRef).ResizeBuffers(bufferCount, width, height, newFormat, swapChainFlags);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetDevice()
        {
            VerifyNotDisposed();
            return ((IDxgiDeviceSubObject)InnerRef).GetDevice();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetParent()
        {
            VerifyNotDisposed();
            return ((IDxgiObject)InnerRef).GetParent();
        }
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
        void IDxgiSwapChain1.Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
        {
            this.Present1(syncInterval, presentFlags, in presentParameters);
        }
    }
    internal sealed unsafe class DxgiAdapterProxy
        : DxgiAdapter
        , IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;
        public DxgiAdapterProxy(IObjectRef innerRef, global::TerraFX.Interop.DirectX.IDXGIAdapter* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            PaintDotNet.Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            PaintDotNet.Interop.ComObjectRefProxyHelper.OnDispose(this, ref innerRef, this.proxyOptions, ref cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
    internal sealed unsafe class DxgiAdapter1Proxy
        : DxgiAdapter1
        , IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;
        public DxgiAdapter1Proxy(IObjectRef innerRef, global::TerraFX.Interop.DirectX.IDXGIAdapter1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            PaintDotNet.Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            PaintDotNet.Interop.ComObjectRefProxyHelper.OnDispose(this, ref innerRef, this.proxyOptions, ref cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
