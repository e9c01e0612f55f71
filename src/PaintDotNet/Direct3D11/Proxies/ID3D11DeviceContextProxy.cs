/*
 * Wraps an ID3D11DeviceContext so that each member runs the proxy's disposal check before the call
 * reaches the wrapped object in InnerRef. Arguments and return values pass through as they are,
 * with no buffering, caching or state of the proxy's own. CopySubresourceRegion and
 * UpdateSubresource are also implemented explicitly for the interface, and those bodies call the
 * public methods, so interface calls and direct calls share one path. Construction checks the
 * wrapped object's disposal state once.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies;

/// <summary>
/// Relies on the ObjectRefProxy base for InnerRef and the parameterless disposal check; each member
/// adds only the check-then-forward step.
/// </summary>
internal sealed class ID3D11DeviceContextProxy
    : ObjectRefProxy<ID3D11DeviceContext>,
      ID3D11DeviceContext
{
    /// <summary>
    /// After the base constructor stores the reference and options, objectRef's own disposal check
    /// runs, so the wrapped object has passed it before the proxy is returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DeviceContextProxy(ID3D11DeviceContext objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// clearFlags selects whether depth, stencil or both are cleared. Both values are forwarded
    /// even when the flags leave one of them out.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearDepthStencilView(ID3D11DepthStencilView depthStencilView, D3D11ClearFlags clearFlags, float depth, byte stencil)
    {
        VerifyNotDisposed();

        InnerRef.ClearDepthStencilView(depthStencilView, clearFlags, depth, stencil);
    }

    /// <summary>
    /// The color span is handed on unchanged; its length is not checked in this proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearRenderTargetView(ID3D11RenderTargetView renderTargetView, ReadOnlySpan<float> color)
    {
        VerifyNotDisposed();

        InnerRef.ClearRenderTargetView(renderTargetView, color);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearState()
    {
        VerifyNotDisposed();

        InnerRef.ClearState();
    }

    /// <summary>
    /// The destination comes first and the source second, matching the inner call, so swapping the
    /// arguments copies in the opposite direction.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyResource(ID3D11Resource dstResource, ID3D11Resource srcResource)
    {
        VerifyNotDisposed();

        InnerRef.CopyResource(dstResource, srcResource);
    }

    /// <summary>
    /// sourceBox is taken and forwarded by in, which avoids copying the nullable struct. A null box
    /// means the whole source subresource.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopySubresourceRegion(ID3D11Resource destinationResource, int destinationSubresource, int destinationX, int destinationY, int destinationZ, ID3D11Resource sourceResource, int sourceSubresource, in D3D11Box? sourceBox)
    {
        VerifyNotDisposed();

        InnerRef.CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers)
    {
        VerifyNotDisposed();

        InnerRef.CSSetConstantBuffers(startSlot, constantBuffers);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers)
    {
        VerifyNotDisposed();

        InnerRef.CSSetSamplers(startSlot, samplers);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetShader(ID3D11ComputeShader computeShader)
    {
        VerifyNotDisposed();

        InnerRef.CSSetShader(computeShader);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
    {
        VerifyNotDisposed();

        InnerRef.CSSetShaderResources(startSlot, shaderResourceViews);
    }

    /// <summary>
    /// Both spans are passed on as given; the proxy does not relate the count of views to the count
    /// of initial values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetUnorderedAccessViews(int startSlot, ReadOnlySpan<ID3D11UnorderedAccessView> unorderedAccessViews, ReadOnlySpan<uint> uavInitialCounts)
    {
        VerifyNotDisposed();

        InnerRef.CSSetUnorderedAccessViews(startSlot, unorderedAccessViews, uavInitialCounts);
    }

    /// <summary>
    /// The three group counts are not combined or checked; for example, Dispatch(16, 4, 1) arrives
    /// at the inner context as 16, 4, 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Dispatch(int threadGroupCountX, int threadGroupCountY, int threadGroupCountZ)
    {
        VerifyNotDisposed();

        InnerRef.Dispatch(threadGroupCountX, threadGroupCountY, threadGroupCountZ);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Draw(int vertexCount, int startVertexLocation)
    {
        VerifyNotDisposed();

        InnerRef.Draw(vertexCount, startVertexLocation);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Flush()
    {
        VerifyNotDisposed();

        InnerRef.Flush();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void IASetInputLayout(ID3D11InputLayout inputLayout)
    {
        VerifyNotDisposed();

        InnerRef.IASetInputLayout(inputLayout);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void IASetPrimitiveTopology(Direct3D.D3DPrimitiveTopology topology)
    {
        VerifyNotDisposed();

        InnerRef.IASetPrimitiveTopology(topology);
    }

    /// <summary>
    /// The three spans describe the same slots from startSlot onward. Their lengths are not
    /// compared here, so mismatches are left to the inner object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void IASetVertexBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> vertexBuffers, ReadOnlySpan<uint> strides, ReadOnlySpan<uint> offsets)
    {
        VerifyNotDisposed();

        InnerRef.IASetVertexBuffers(startSlot, vertexBuffers, strides, offsets);
    }

    /// <summary>
    /// The extent returned here is the inner object's own, so it is only valid until the matching
    /// Unmap call on the same resource and subresource.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public D3D11MappedSubresourceExtent Map(ID3D11Resource resource, int subresource, D3D11Map mapType, D3D11MapFlags mapFlags)
    {
        VerifyNotDisposed();

        return InnerRef.Map(resource, subresource, mapType, mapFlags);
    }

    /// <summary>
    /// The blend factor span and the sample mask are forwarded unchanged, with no default filled in
    /// when the span is empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OMSetBlendState(ID3D11BlendState blendState, ReadOnlySpan<float> blendFactor, uint sampleMask)
    {
        VerifyNotDisposed();

        InnerRef.OMSetBlendState(blendState, blendFactor, sampleMask);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OMSetDepthStencilState(ID3D11DepthStencilState depthStencilState, uint stencilRef)
    {
        VerifyNotDisposed();

        InnerRef.OMSetDepthStencilState(depthStencilState, stencilRef);
    }

    /// <summary>
    /// The render target views and the depth stencil view are bound in a single forwarded call, so
    /// they reach the inner context together.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OMSetRenderTargets(ReadOnlySpan<ID3D11RenderTargetView> renderTargetViews, ID3D11DepthStencilView depthStencilView)
    {
        VerifyNotDisposed();

        InnerRef.OMSetRenderTargets(renderTargetViews, depthStencilView);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers)
    {
        VerifyNotDisposed();

        InnerRef.PSSetConstantBuffers(startSlot, constantBuffers);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers)
    {
        VerifyNotDisposed();

        InnerRef.PSSetSamplers(startSlot, samplers);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetShader(ID3D11PixelShader pixelShader)
    {
        VerifyNotDisposed();

        InnerRef.PSSetShader(pixelShader);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
    {
        VerifyNotDisposed();

        InnerRef.PSSetShaderResources(startSlot, shaderResourceViews);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ResolveSubresource(ID3D11Resource destinationResource, int destinationSubresource, ID3D11Resource sourceResource, int sourceSubresource, Dxgi.DxgiFormat format)
    {
        VerifyNotDisposed();

        InnerRef.ResolveSubresource(destinationResource, destinationSubresource, sourceResource, sourceSubresource, format);
    }

    /// <summary>
    /// Rendering.RectInt32 values go to the inner object without conversion into another rectangle
    /// type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RSSetScissorRects(ReadOnlySpan<Rendering.RectInt32> scissorRects)
    {
        VerifyNotDisposed();

        InnerRef.RSSetScissorRects(scissorRects);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RSSetState(ID3D11RasterizerState rasterizerState)
    {
        VerifyNotDisposed();

        InnerRef.RSSetState(rasterizerState);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RSSetViewports(ReadOnlySpan<D3D11Viewport> viewports)
    {
        VerifyNotDisposed();

        InnerRef.RSSetViewports(viewports);
    }

    /// <summary>
    /// Ends a mapping started through Map; it forwards the same resource and subresource pair.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Unmap(ID3D11Resource resource, int subresource)
    {
        VerifyNotDisposed();

        InnerRef.Unmap(resource, subresource);
    }

    /// <summary>
    /// The proxy passes the raw sourceData address and both pitches through without reading them,
    /// so the caller's memory must remain valid while the call runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UpdateSubresource(ID3D11Resource destinationResource, int destinationSubresource, in D3D11Box? destinationBox, nint sourceData, int sourceRowPitch, int sourceDepthPitch)
    {
        VerifyNotDisposed();

        InnerRef.UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void VSSetShader(ID3D11VertexShader vertexShader)
    {
        VerifyNotDisposed();

        InnerRef.VSSetShader(vertexShader);
    }

    /// <summary>
    /// Obsolete as an error, but still checked and forwarded. The cast to IInternalImpl reaches the
    /// member on the inner object.
    /// </summary>
    [Obsolete(ObsoletedInternalImplementationOnlyMessage, true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// Interface calls are directed to the public method, so the disposal check is not duplicated
    /// in this body.
    /// </summary>
    void ID3D11DeviceContext.CopySubresourceRegion(ID3D11Resource destinationResource, int destinationSubresource, int destinationX, int destinationY, int destinationZ, ID3D11Resource sourceResource, int sourceSubresource, in D3D11Box? sourceBox)
    {
        CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
    }

    /// <summary>
    /// Interface calls to UpdateSubresource are routed the same way, keeping destinationBox passed
    /// by reference.
    /// </summary>
    void ID3D11DeviceContext.UpdateSubresource(ID3D11Resource destinationResource, int destinationSubresource, in D3D11Box? destinationBox, nint sourceData, int sourceRowPitch, int sourceDepthPitch)
    {
        UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
    }
}
