
namespace PaintDotNet.Direct3D11;

// Members as forwarded by D3D11ProxyTypes.Direct3D11.Proxies.ID3D11ComputeShaderProxy.cs.
internal interface ID3D11ComputeShader
    : IInternalImpl, ID3D11DeviceChild
{
}
