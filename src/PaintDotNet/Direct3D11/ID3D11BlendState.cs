
namespace PaintDotNet.Direct3D11;

// Members as forwarded by D3D11ProxyTypes.Direct3D11.Proxies.ID3D11BlendStateProxy.cs.
internal interface ID3D11BlendState
    : IInternalImpl, ID3D11DeviceChild
{
}
