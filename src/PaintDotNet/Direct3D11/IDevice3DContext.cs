
namespace PaintDotNet.Direct3D11;

// Members as forwarded by Device3DContextProxy.cs.
internal interface IDevice3DContext
    : ID3D11DeviceChild, IDevice3DChild
{
    void ClearState();

    void Flush();

    IDevice3D Device { get; }
}
