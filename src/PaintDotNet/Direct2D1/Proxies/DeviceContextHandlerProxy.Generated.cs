/*
 * A forwarding wrapper for a device context handler: the factory wraps an object reference as a
 * DeviceContextHandlerProxy, and every member of the proxy passes straight through to the wrapped
 * InnerRef. The partial class is split by interface. Handler members call InnerRef directly, while
 * parameter and factory members first cast InnerRef to their interface, so the wrapped object has
 * to implement each of those interfaces for those calls to succeed. Nothing is stored or cached,
 * so each read reflects the wrapped object's current state.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
	internal sealed partial class DeviceContextHandlerProxyFactory : global::PaintDotNet.ComponentModel.ObjectRefProxyFactory
	{
		/// <summary>
		/// The reference is cast to IDeviceContextHandler here, so a reference of another type
		/// fails when the proxy is created rather than at first use.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
	    public override PaintDotNet.ComponentModel.ObjectRefProxy CreateProxy(global::PaintDotNet.ComponentModel.IObjectRef objectRef, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions) => new DeviceContextHandlerProxy((global::PaintDotNet.Direct2D1.IDeviceContextHandler)objectRef, proxyOptions);
	}

	internal partial class DeviceContextHandlerProxy : global::PaintDotNet.ComponentModel.ObjectRefProxy<global::PaintDotNet.Direct2D1.IDeviceContextHandler>,
		global::PaintDotNet.Direct2D1.IDeviceContextHandler
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
	    public DeviceContextHandlerProxy(global::PaintDotNet.Direct2D1.IDeviceContextHandler objectRef, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
	    {
	    }

		/// <summary>
		/// Handler members in this part forward to InnerRef with no cast and no extra logic.
		/// </summary>
		public PaintDotNet.Direct2D1.IDeviceContext DeviceContext
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => base.InnerRef.DeviceContext;
		}

		public bool IsCreated
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => base.InnerRef.IsCreated;
		}

		public bool IsUsingHardwareDevice
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => base.InnerRef.IsUsingHardwareDevice;
		}

		public PaintDotNet.Rendering.SizeInt32 TargetSize
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => base.InnerRef.TargetSize;
		    // Writes pass through too, so setting TargetSize on the proxy changes the wrapped
		    // handler.
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			set => base.InnerRef.TargetSize = value;
		}

		/// <summary>
		/// The raw destination pointer and its width, height and stride are passed through
		/// unchanged; the proxy adds no checks of its own.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
	    public unsafe void CopyFromBuffer(PaintDotNet.Imaging.PixelFormat dstPixelFormat, void* pDstBuffer, int dstWidth, int dstHeight, int dstStride) => base.InnerRef.CopyFromBuffer(dstPixelFormat, pDstBuffer, dstWidth, dstHeight, dstStride);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
	    public void CopyFromTargetToBuffer(PaintDotNet.Rendering.SizeInt32 size) => base.InnerRef.CopyFromTargetToBuffer(size);

		/// <summary>
		/// Creation and destruction are delegated entirely, so the proxy keeps no state of its own
		/// about whether the device exists.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
	    public void EnsureCreated() => base.InnerRef.EnsureCreated();

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
	    public void EnsureDestroyed() => base.InnerRef.EnsureDestroyed();
	}

	internal partial class DeviceContextHandlerProxy :
		global::PaintDotNet.Direct2D1.IDeviceContextParameters
	{
		public bool AllowHardwareDevice
		{
		    // Each getter in this part casts InnerRef to IDeviceContextParameters on every call,
		    // so a wrapped object without that interface throws here, not when the proxy is made.
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => ((global::PaintDotNet.Direct2D1.IDeviceContextParameters)base.InnerRef).AllowHardwareDevice;
		}

		public PaintDotNet.Direct3D11.CreateDeviceFlag CreateDeviceFlag
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => ((global::PaintDotNet.Direct2D1.IDeviceContextParameters)base.InnerRef).CreateDeviceFlag;
		}

		public global::PaintDotNet.Direct2D1.DeviceContextOptions DeviceContextOptions
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => ((global::PaintDotNet.Direct2D1.IDeviceContextParameters)base.InnerRef).DeviceContextOptions;
		}

		public PaintDotNet.Direct3D.FeatureLevel MinFeatureLevel
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => ((global::PaintDotNet.Direct2D1.IDeviceContextParameters)base.InnerRef).MinFeatureLevel;
		}

		public PaintDotNet.Direct2D1.BufferPrecisionMask RequiredBufferPrecisions
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => ((global::PaintDotNet.Direct2D1.IDeviceContextParameters)base.InnerRef).RequiredBufferPrecisions;
		}

		public PaintDotNet.Direct2D1.DxgiFormatMask RequiredDxgiFormats
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => ((global::PaintDotNet.Direct2D1.IDeviceContextParameters)base.InnerRef).RequiredDxgiFormats;
		}

		public PaintDotNet.Direct2D1.TargetPixelFormat TargetPixelFormat
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => ((global::PaintDotNet.Direct2D1.IDeviceContextParameters)base.InnerRef).TargetPixelFormat;
		}
	}

	internal partial class DeviceContextHandlerProxy :
		global::PaintDotNet.Direct2D1.IFactoryProperty1
	{
		public PaintDotNet.Direct2D1.IDirect2DFactory1 Factory
		{
		    // Returns the wrapped object's IDirect2DFactory1 through the IFactoryProperty1 cast.
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => ((global::PaintDotNet.Direct2D1.IFactoryProperty1)base.InnerRef).Factory;
		}
	}

	internal partial class DeviceContextHandlerProxy :
		global::PaintDotNet.Direct2D1.IFactoryProperty
	{
		/// <summary>
		/// Implemented explicitly because IFactoryProperty1 also declares a Factory property, of
		/// type IDirect2DFactory1; callers holding the IFactoryProperty view reach this one.
		/// </summary>
		global::PaintDotNet.Direct2D1.IDirect2DFactory global::PaintDotNet.Direct2D1.IFactoryProperty.Factory
		{
		    [MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => ((global::PaintDotNet.Direct2D1.IFactoryProperty)base.InnerRef).Factory;
		}
	}
}
