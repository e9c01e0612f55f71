#nullable enable
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Direct2D;
using PaintDotNet.Direct2D.Proxies;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Types;

namespace PaintDotNet.Direct2D.Proxies
{
	[GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
	internal sealed class DeviceContext1ProxyFactory
		: ObjectRefProxyFactory
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
		{
			return new DeviceContext1Proxy((IDeviceContext1)objectRef, proxyOptions);
		}
	}
}

#nullable restore
