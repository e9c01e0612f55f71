/*
 * Declares the immediate-context operations the program uses on a Direct3D 11 device. They cover
 * clearing views, copying and resolving resources, and binding compute, input-assembler,
 * output-merger, pixel, rasterizer and vertex stage state. They also cover dispatching, drawing,
 * and mapping or updating resources. Arrays of bindings are passed as spans, so each span carries
 * its own count, and optional boxes are nullable values taken by reference.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;
using System.Runtime.InteropServices;
using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11DeviceContextProxy.cs.
internal interface ID3D11DeviceContext
    : IInternalImpl, ID3D11DeviceChild
{
    void ClearDepthStencilView(ID3D11DepthStencilView depthStencilView, D3D11ClearFlags clearFlags, float depth, byte stencil);

    void ClearRenderTargetView(ID3D11RenderTargetView renderTargetView, ReadOnlySpan<float> color);

    void ClearState();

    void CopyResource(ID3D11Resource dstResource, ID3D11Resource srcResource);

    void CopySubresourceRegion(ID3D11Resource destinationResource, int destinationSubresource, int destinationX, int destinationY, int destinationZ, ID3D11Resource sourceResource, int sourceSubresource, in D3D11Box? sourceBox);

    /// <summary>
    /// Slots are filled from startSlot in span order; for example, startSlot 2 with three buffers
    /// binds slots 2, 3 and 4.
    /// </summary>
    void CSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers);

    void CSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers);

    void CSSetShader(ID3D11ComputeShader computeShader);

    void CSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews);

    /// <summary>
    /// uavInitialCounts is a separate span, matched with unorderedAccessViews by position.
    /// </summary>
    void CSSetUnorderedAccessViews(int startSlot, ReadOnlySpan<ID3D11UnorderedAccessView> unorderedAccessViews, ReadOnlySpan<uint> uavInitialCounts);

    void Dispatch(int threadGroupCountX, int threadGroupCountY, int threadGroupCountZ);

    void Draw(int vertexCount, int startVertexLocation);

    void Flush();

    void IASetInputLayout(ID3D11InputLayout inputLayout);

    void IASetPrimitiveTopology(Direct3D.D3DPrimitiveTopology topology);

    /// <summary>
    /// strides and offsets are matched with vertexBuffers by position, one entry for each buffer
    /// bound.
    /// </summary>
    void IASetVertexBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> vertexBuffers, ReadOnlySpan<uint> strides, ReadOnlySpan<uint> offsets);

    /// <summary>
    /// Each successful Map is paired with an Unmap of the same resource and subresource, and the
    /// returned extent describes the mapped memory only until that Unmap.
    /// </summary>
    D3D11MappedSubresourceExtent Map(ID3D11Resource resource, int subresource, D3D11Map mapType, D3D11MapFlags mapFlags);

    void OMSetBlendState(ID3D11BlendState blendState, ReadOnlySpan<float> blendFactor, uint sampleMask);

    void OMSetDepthStencilState(ID3D11DepthStencilState depthStencilState, uint stencilRef);

    void OMSetRenderTargets(ReadOnlySpan<ID3D11RenderTargetView> renderTargetViews, ID3D11DepthStencilView depthStencilView);

    void PSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers);

    void PSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers);

    void PSSetShader(ID3D11PixelShader pixelShader);

    void PSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews);

    void ResolveSubresource(ID3D11Resource destinationResource, int destinationSubresource, ID3D11Resource sourceResource, int sourceSubresource, Dxgi.DxgiFormat format);

    void RSSetScissorRects(ReadOnlySpan<Rendering.RectInt32> scissorRects);

    void RSSetState(ID3D11RasterizerState rasterizerState);

    void RSSetViewports(ReadOnlySpan<D3D11Viewport> viewports);

    void Unmap(ID3D11Resource resource, int subresource);

    /// <summary>
    /// sourceData is a raw address passed as nint; sourceRowPitch and sourceDepthPitch are the byte
    /// strides used to walk that memory.
    /// </summary>
    void UpdateSubresource(ID3D11Resource destinationResource, int destinationSubresource, in D3D11Box? destinationBox, nint sourceData, int sourceRowPitch, int sourceDepthPitch);

    void VSSetShader(ID3D11VertexShader vertexShader);
}
