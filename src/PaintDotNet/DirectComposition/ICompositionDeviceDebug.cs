using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

// Members as forwarded by ICompositionDeviceDebugProxy.cs.
public interface ICompositionDeviceDebug
    : IObjectRef
{
}
