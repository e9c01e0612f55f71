/*
 * Wraps an ID3D11DeviceContext1 so that each member first runs the proxy's disposal check and then
 * passes the same arguments to the wrapped object in InnerRef. Nothing is cached or changed on the
 * way, so results such as the extent from Map come straight from the inner object. The three copy
 * and update methods that take in-parameters are also implemented explicitly for the interfaces,
 * and those bodies call the public methods, so calls through an interface reference take the same
 * path as direct calls. The wrapped object's own disposal check also runs once, when the proxy is
 * built.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies;

/// <summary>
/// InnerRef and the parameterless VerifyNotDisposed used below come from the ObjectRefProxy base;
/// this class only adds the check-then-forward step for each interface member.
/// </summary>
internal sealed class ID3D11DeviceContext1Proxy
    : ObjectRefProxy<ID3D11DeviceContext1>,
      ID3D11DeviceContext1
{
    /// <summary>
    /// The base constructor receives the reference and options first. The check that follows is on
    /// objectRef itself, not on the proxy, so the wrapped object's disposal check has run before
    /// the proxy is handed out.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DeviceContext1Proxy(ID3D11DeviceContext1 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// The copy flags and the optional source box go through unchanged. srcBox is a nullable struct
    /// taken by in, so forwarding it with in passes it by reference instead of copying it. By the
    /// Direct3D 11 convention, a null box selects the whole source subresource.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopySubresourceRegion1(ID3D11Resource dstResource, int dstSubresource, int dstX, int dstY, int dstZ, ID3D11Resource srcResource, int srcSubresource, in D3D11Box? srcBox, D3D11CopyFlags copyFlags)
    {
        // The check comes before InnerRef is touched, which is the order every forwarding member
        // in this class keeps.
        VerifyNotDisposed();

        InnerRef.CopySubresourceRegion1(dstResource, dstSubresource, dstX, dstY, dstZ, srcResource, srcSubresource, in srcBox, copyFlags);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearDepthStencilView(ID3D11DepthStencilView depthStencilView, D3D11ClearFlags clearFlags, float depth, byte stencil)
    {
        VerifyNotDisposed();

        InnerRef.ClearDepthStencilView(depthStencilView, clearFlags, depth, stencil);
    }

    /// <summary>
    /// The color span is forwarded with whatever length the caller supplied; this proxy does not
    /// check it.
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyResource(ID3D11Resource dstResource, ID3D11Resource srcResource)
    {
        VerifyNotDisposed();

        InnerRef.CopyResource(dstResource, srcResource);
    }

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
    /// Views and initial counts arrive as two separate spans and are forwarded without comparing
    /// their lengths.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetUnorderedAccessViews(int startSlot, ReadOnlySpan<ID3D11UnorderedAccessView> unorderedAccessViews, ReadOnlySpan<uint> uavInitialCounts)
    {
        VerifyNotDisposed();

        InnerRef.CSSetUnorderedAccessViews(startSlot, unorderedAccessViews, uavInitialCounts);
    }

    /// <summary>
    /// Group counts are passed as given; for example, Dispatch(8, 8, 1) reaches the inner context
    /// as 8, 8, 1, with no conversion to thread counts here.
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
    /// Buffers, strides and offsets are parallel spans that start at startSlot. The proxy passes
    /// them as they are, so it does not keep their lengths in step.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void IASetVertexBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> vertexBuffers, ReadOnlySpan<uint> strides, ReadOnlySpan<uint> offsets)
    {
        VerifyNotDisposed();

        InnerRef.IASetVertexBuffers(startSlot, vertexBuffers, strides, offsets);
    }

    /// <summary>
    /// Returns the inner object's extent unchanged. In Direct3D 11 a mapped subresource stays
    /// mapped until Unmap is called with the same resource and subresource index.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public D3D11MappedSubresourceExtent Map(ID3D11Resource resource, int subresource, D3D11Map mapType, D3D11MapFlags mapFlags)
    {
        VerifyNotDisposed();

        return InnerRef.Map(resource, subresource, mapType, mapFlags);
    }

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
    /// Scissor rectangles use Rendering.RectInt32 and are forwarded without conversion.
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
    /// Pairs with Map: the resource and subresource given here should be the ones that were mapped.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Unmap(ID3D11Resource resource, int subresource)
    {
        VerifyNotDisposed();

        InnerRef.Unmap(resource, subresource);
    }

    /// <summary>
    /// sourceData is a raw address that the proxy never reads. It and both pitches go to the inner
    /// object unchanged, so the memory behind it must stay valid for the duration of the call.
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
    /// Marked obsolete as an error with the shared message, but the body still checks disposal and
    /// forwards. InnerRef is cast to IInternalImpl to reach the member.
    /// </summary>
    [Obsolete(ObsoletedInternalImplementationOnlyMessage, true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// Calls made through an ID3D11DeviceContext1 reference land here and go to the public method,
    /// so the disposal check runs there instead of in this body.
    /// </summary>
    void ID3D11DeviceContext1.CopySubresourceRegion1(ID3D11Resource dstResource, int dstSubresource, int dstX, int dstY, int dstZ, ID3D11Resource srcResource, int srcSubresource, in D3D11Box? srcBox, D3D11CopyFlags copyFlags)
    {
        CopySubresourceRegion1(dstResource, dstSubresource, dstX, dstY, dstZ, srcResource, srcSubresource, in srcBox, copyFlags);
    }

    /// <summary>
    /// Calls made through an ID3D11DeviceContext reference are routed the same way, and sourceBox
    /// stays passed by in on both steps.
    /// </summary>
    void ID3D11DeviceContext.CopySubresourceRegion(ID3D11Resource destinationResource, int destinationSubresource, int destinationX, int destinationY, int destinationZ, ID3D11Resource sourceResource, int sourceSubresource, in D3D11Box? sourceBox)
    {
        CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
    }

    /// <summary>
    /// Interface calls to UpdateSubresource end in the public method above, which checks disposal
    /// and then forwards the raw address and pitches.
    /// </summary>
    void ID3D11DeviceContext.UpdateSubresource(ID3D11Resource destinationResource, int destinationSubresource, in D3D11Box? destinationBox, nint sourceData, int sourceRowPitch, int sourceDepthPitch)
    {
        UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
    }
}
