using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    /// <summary>
    /// The device and parent members in the form the newer IDxgiDeviceSubObject and IDxgiObject
    /// declare them (without an interface type), forwarded to InnerRef like the rest of the proxy.
    /// </summary>
    public partial class DxgiKeyedMutexProxy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IObjectRef IDxgiDeviceSubObject.GetDevice()
        {
            return InnerRef.GetDevice();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IObjectRef IDxgiObject.GetParent()
        {
            return InnerRef.GetParent();
        }
    }
}
