
/*
 * Declares the members reachable through an ID3D11Device2 reference: the ImmediateContext1
 * property plus the full device member set, spelled with fully qualified type names. The interface
 * extends ID3D11Device directly. D3D11Device2 implements it by inheriting the public members of
 * its base wrappers, so every call lands in D3D11Device1 or D3D11Device.
 */
namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11Device2Proxy.Generated.cs.
internal interface ID3D11Device2
    : IInternalImpl, ID3D11Device
{
    /// <summary>
    /// Served by the ImmediateContext1 property that D3D11Device2 inherits from D3D11Device1. That
    /// property queries the device and builds a reference on every read.
    /// </summary>
    ID3D11DeviceContext1 ImmediateContext1 { get; }

    /// <summary>
    /// Redeclared members hide those of ID3D11Device. One inherited public implementation serves
    /// both declarations, so behavior is the same through either interface.
    /// </summary>
    PaintDotNet.Direct3D11.D3D11CreateDeviceFlag CreationFlags { get; }

    PaintDotNet.Direct3D.D3DFeatureLevel FeatureLevel { get; }

    PaintDotNet.Direct3D11.ID3D11DeviceContext ImmediateContext { get; }

    /// <summary>
    /// The span is written in place, and its length must fit the native data structure of the
    /// requested feature.
    /// </summary>
    void CheckFeatureSupport(PaintDotNet.Direct3D11.D3D11Feature feature, System.Span<byte> data);

    PaintDotNet.Direct3D11.D3D11FormatSupport CheckFormatSupport(PaintDotNet.Dxgi.DxgiFormat dxgiFormat);

    int CheckMultisampleQualityLevels(PaintDotNet.Dxgi.DxgiFormat format, int sampleCount);

    PaintDotNet.Direct3D11.ID3D11BlendState CreateBlendState(in PaintDotNet.Direct3D11.D3D11BlendDesc desc);

    /// <summary>
    /// An empty initial-data span creates the buffer without passing initial contents.
    /// </summary>
    PaintDotNet.Direct3D11.ID3D11Buffer CreateBuffer(in PaintDotNet.Direct3D11.D3D11BufferDesc desc, System.ReadOnlySpan<PaintDotNet.Direct3D11.D3D11SubresourceData> initialData);

    PaintDotNet.Direct3D11.ID3D11ComputeShader CreateComputeShader(System.ReadOnlySpan<byte> shaderBytecode);

    PaintDotNet.Direct3D11.ID3D11DepthStencilState CreateDepthStencilState(in PaintDotNet.Direct3D11.D3D11DepthStencilDesc desc);

    PaintDotNet.Direct3D11.ID3D11DepthStencilView CreateDepthStencilView(PaintDotNet.Direct3D11.ID3D11Resource resource);

    PaintDotNet.Direct3D11.ID3D11InputLayout CreateInputLayout(System.ReadOnlySpan<PaintDotNet.Direct3D11.D3D11InputElementDesc> inputElements, System.ReadOnlySpan<byte> shaderBytecodeWithInputSignature);

    PaintDotNet.Direct3D11.ID3D11PixelShader CreatePixelShader(System.ReadOnlySpan<byte> shaderBytecode);

    PaintDotNet.Direct3D11.ID3D11RasterizerState CreateRasterizerState(in PaintDotNet.Direct3D11.D3D11RasterizerDesc desc);

    PaintDotNet.Direct3D11.ID3D11RenderTargetView CreateRenderTargetView(PaintDotNet.Direct3D11.ID3D11Resource resource);

    PaintDotNet.Direct3D11.ID3D11SamplerState CreateSamplerState(in PaintDotNet.Direct3D11.D3D11SamplerDesc desc);

    PaintDotNet.Direct3D11.ID3D11ShaderResourceView CreateShaderResourceView(PaintDotNet.Direct3D11.ID3D11Resource resource);

    PaintDotNet.Direct3D11.ID3D11Texture1D CreateTexture1D(in PaintDotNet.Direct3D11.D3D11Texture1DDesc desc, System.ReadOnlySpan<PaintDotNet.Direct3D11.D3D11SubresourceData> initialData);

    PaintDotNet.Direct3D11.ID3D11Texture2D CreateTexture2D(in PaintDotNet.Direct3D11.D3D11Texture2DDesc desc, System.ReadOnlySpan<PaintDotNet.Direct3D11.D3D11SubresourceData> initialData);

    PaintDotNet.Direct3D11.ID3D11Texture3D CreateTexture3D(in PaintDotNet.Direct3D11.D3D11Texture3DDesc desc, System.ReadOnlySpan<PaintDotNet.Direct3D11.D3D11SubresourceData> initialData);

    /// <summary>
    /// The nullable description lets callers pass null as a separate case from a zeroed
    /// description.
    /// </summary>
    PaintDotNet.Direct3D11.ID3D11UnorderedAccessView CreateUnorderedAccessView(PaintDotNet.Direct3D11.ID3D11Resource resource, in PaintDotNet.Direct3D11.D3D11UnorderedAccessViewDesc? desc);

    PaintDotNet.Direct3D11.ID3D11VertexShader CreateVertexShader(System.ReadOnlySpan<byte> shaderBytecode);

    /// <summary>
    /// The removal reason comes back as a DXGI error value rather than as an exception.
    /// </summary>
    PaintDotNet.Dxgi.DxgiError GetDeviceRemovedReason();
}
