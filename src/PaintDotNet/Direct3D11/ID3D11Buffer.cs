
namespace PaintDotNet.Direct3D11;

// Members as forwarded by D3D11ProxyTypes.Direct3D11.Proxies.ID3D11BufferProxy.cs.
internal interface ID3D11Buffer
    : IInternalImpl, ID3D11Resource
{
    D3D11BufferDesc Description { get; }
}
