// The short name under which the device proxies of part 003 (IDeviceProxy, IDeviceBitmapProxy,
// IDeviceBrushProxy, the colour context proxies, IDeviceContextProxyFactory) write their
// [MethodImpl(...)] options.
global using Opts = System.Runtime.CompilerServices.MethodImplOptions;
