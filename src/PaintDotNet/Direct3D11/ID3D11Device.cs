/*
 * Declares the managed surface of a Direct3D 11 device: resource, view, state and shader creation,
 * capability queries and device-removal status. Because the interface extends IObjectRef, every
 * implementation also carries the shared object-reference behavior. Each creation method returns
 * an interface-typed wrapper rather than a native pointer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11DeviceProxy.cs.
internal interface ID3D11Device
    : IInternalImpl, IObjectRef
{
    /// <summary>
    /// The initial data is a span, so an empty span creates the buffer without initial contents
    /// being passed.
    /// </summary>
    ID3D11Buffer CreateBuffer(in D3D11BufferDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData);

    ID3D11Texture1D CreateTexture1D(in D3D11Texture1DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData);

    ID3D11Texture2D CreateTexture2D(in D3D11Texture2DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData);

    ID3D11Texture3D CreateTexture3D(in D3D11Texture3DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData);

    /// <summary>
    /// The view description is passed as a nullable by reference, so null reaches the
    /// implementation as a distinct value rather than as a zeroed description.
    /// </summary>
    ID3D11UnorderedAccessView CreateUnorderedAccessView(ID3D11Resource resource, in D3D11UnorderedAccessViewDesc? desc);

    ID3D11BlendState CreateBlendState(in D3D11BlendDesc desc);

    ID3D11DepthStencilState CreateDepthStencilState(in D3D11DepthStencilDesc desc);

    ID3D11RasterizerState CreateRasterizerState(in D3D11RasterizerDesc desc);

    ID3D11SamplerState CreateSamplerState(in D3D11SamplerDesc desc);

    D3D11CreateDeviceFlag CreationFlags { get; }

    PaintDotNet.Direct3D.D3DFeatureLevel FeatureLevel { get; }

    ID3D11DeviceContext ImmediateContext { get; }

    /// <summary>
    /// The caller supplies the output buffer and the device fills it in place. Its length must
    /// match the data layout of the chosen feature.
    /// </summary>
    void CheckFeatureSupport(D3D11Feature feature, Span<byte> data);

    D3D11FormatSupport CheckFormatSupport(PaintDotNet.Dxgi.DxgiFormat dxgiFormat);

    /// <summary>
    /// The result comes back as an int for the given format and sample count.
    /// </summary>
    int CheckMultisampleQualityLevels(PaintDotNet.Dxgi.DxgiFormat format, int sampleCount);

    ID3D11ComputeShader CreateComputeShader(ReadOnlySpan<byte> shaderBytecode);

    ID3D11DepthStencilView CreateDepthStencilView(ID3D11Resource resource);

    /// <summary>
    /// The bytecode must contain the input signature that the element descriptions are matched
    /// against.
    /// </summary>
    ID3D11InputLayout CreateInputLayout(ReadOnlySpan<D3D11InputElementDesc> inputElements, ReadOnlySpan<byte> shaderBytecodeWithInputSignature);

    ID3D11PixelShader CreatePixelShader(ReadOnlySpan<byte> shaderBytecode);

    ID3D11RenderTargetView CreateRenderTargetView(ID3D11Resource resource);

    ID3D11ShaderResourceView CreateShaderResourceView(ID3D11Resource resource);

    ID3D11VertexShader CreateVertexShader(ReadOnlySpan<byte> shaderBytecode);

    /// <summary>
    /// The error is returned as a value rather than thrown, so callers can inspect it after
    /// detecting a lost device.
    /// </summary>
    PaintDotNet.Dxgi.DxgiError GetDeviceRemovedReason();
}
