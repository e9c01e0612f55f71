/*
 * Wraps an ID3D11DeviceContext2 reference in a proxy that exposes the same interface and forwards
 * calls to the wrapped object, reached through InnerRef. Each forwarding method first runs the
 * proxy's VerifyNotDisposed check on itself, then passes its arguments through unchanged and
 * returns the inner result where there is one, such as the mapped extent from Map. Calls to the
 * three copy and update methods made through the older ID3D11DeviceContext and
 * ID3D11DeviceContext1 interface types are routed into the public methods, so they go through the
 * same check. The constructor hands the reference to the base class and then checks the wrapped
 * object itself.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D;
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;
using System;
#pragma warning disable IDE0079 // Remove unnecessary suppression
#pragma warning disable IDE0005 // Using directive is unnecessary.
#pragma warning disable IDE0055 // Fix formatting
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies;

/// <summary>
/// Implements ID3D11DeviceContext2 itself, so a proxy can be passed wherever the wrapped context is
/// expected; the proxy adds only the disposal check and keeps no state of its own beyond what the
/// base class holds.
/// </summary>
internal sealed class ID3D11DeviceContext2Proxy
    : ObjectRefProxy<ID3D11DeviceContext2>
    , ID3D11DeviceContext2
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DeviceContext2Proxy(
        ID3D11DeviceContext2 objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The check is on objectRef, the incoming object, not on the proxy, and it runs after the
        // base constructor has already received that reference, because C# runs the base
        // initializer before this body.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopySubresourceRegion1(ID3D11Resource dstResource, int dstSubresource, int dstX, int dstY, int dstZ, ID3D11Resource srcResource, int srcSubresource, ref readonly D3D11Box? srcBox, D3D11CopyFlags copyFlags)
    {
        // Every forwarding method opens with this check on the proxy itself, so a call on a
        // disposed proxy goes through the disposal check before InnerRef is touched.
        this.VerifyNotDisposed();
        // srcBox arrives as ref readonly and is passed on with in, so the nullable box travels by
        // reference rather than being copied, and a null box is forwarded as it is.
        InnerRef.CopySubresourceRegion1(dstResource, dstSubresource, dstX, dstY, dstZ, srcResource, srcSubresource, in srcBox, copyFlags);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearDepthStencilView(ID3D11DepthStencilView depthStencilView, D3D11ClearFlags clearFlags, float depth, byte stencil)
    {
        this.VerifyNotDisposed();
        InnerRef.ClearDepthStencilView(depthStencilView, clearFlags, depth, stencil);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearRenderTargetView(ID3D11RenderTargetView renderTargetView, ReadOnlySpan<float> color)
    {
        this.VerifyNotDisposed();
        // The color span is forwarded as the caller's span, with no length check at this layer.
        InnerRef.ClearRenderTargetView(renderTargetView, color);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearState()
    {
        this.VerifyNotDisposed();
        InnerRef.ClearState();
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyResource(ID3D11Resource dstResource, ID3D11Resource srcResource)
    {
        this.VerifyNotDisposed();
        InnerRef.CopyResource(dstResource, srcResource);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopySubresourceRegion(ID3D11Resource destinationResource, int destinationSubresource, int destinationX, int destinationY, int destinationZ, ID3D11Resource sourceResource, int sourceSubresource, ref readonly D3D11Box? sourceBox)
    {
        this.VerifyNotDisposed();
        InnerRef.CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers)
    {
        this.VerifyNotDisposed();
        InnerRef.CSSetConstantBuffers(startSlot, constantBuffers);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers)
    {
        this.VerifyNotDisposed();
        InnerRef.CSSetSamplers(startSlot, samplers);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetShader(ID3D11ComputeShader? computeShader)
    {
        this.VerifyNotDisposed();
        // computeShader is nullable, and a null value is forwarded unchanged to the inner context.
        InnerRef.CSSetShader(computeShader);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
    {
        this.VerifyNotDisposed();
        InnerRef.CSSetShaderResources(startSlot, shaderResourceViews);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetUnorderedAccessViews(int startSlot, ReadOnlySpan<ID3D11UnorderedAccessView> unorderedAccessViews, ReadOnlySpan<uint> uavInitialCounts)
    {
        this.VerifyNotDisposed();
        // The view span and the initial-count span are forwarded separately, with no check here
        // that their lengths agree.
        InnerRef.CSSetUnorderedAccessViews(startSlot, unorderedAccessViews, uavInitialCounts);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Dispatch(int threadGroupCountX, int threadGroupCountY, int threadGroupCountZ)
    {
        this.VerifyNotDisposed();
        InnerRef.Dispatch(threadGroupCountX, threadGroupCountY, threadGroupCountZ);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Draw(int vertexCount, int startVertexLocation)
    {
        this.VerifyNotDisposed();
        InnerRef.Draw(vertexCount, startVertexLocation);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Flush()
    {
        this.VerifyNotDisposed();
        InnerRef.Flush();
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void IASetInputLayout(ID3D11InputLayout inputLayout)
    {
        this.VerifyNotDisposed();
        InnerRef.IASetInputLayout(inputLayout);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void IASetPrimitiveTopology(D3DPrimitiveTopology topology)
    {
        this.VerifyNotDisposed();
        InnerRef.IASetPrimitiveTopology(topology);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void IASetVertexBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> vertexBuffers, ReadOnlySpan<uint> strides, ReadOnlySpan<uint> offsets)
    {
        this.VerifyNotDisposed();
        // The three spans for buffers, strides and offsets are passed through together, and
        // nothing here checks that they have the same length.
        InnerRef.IASetVertexBuffers(startSlot, vertexBuffers, strides, offsets);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public D3D11MappedSubresourceExtent Map(ID3D11Resource resource, int subresource, D3D11Map mapType, D3D11MapFlags mapFlags)
    {
        this.VerifyNotDisposed();
        // The extent comes straight from the inner context; the matching Unmap call also runs the
        // disposal check, so the proxy must still be live when the resource is unmapped.
        return InnerRef.Map(resource, subresource, mapType, mapFlags);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OMSetBlendState(ID3D11BlendState? blendState, ReadOnlySpan<float> blendFactor, uint sampleMask)
    {
        this.VerifyNotDisposed();
        InnerRef.OMSetBlendState(blendState, blendFactor, sampleMask);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OMSetDepthStencilState(ID3D11DepthStencilState depthStencilState, uint stencilRef)
    {
        this.VerifyNotDisposed();
        InnerRef.OMSetDepthStencilState(depthStencilState, stencilRef);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OMSetRenderTargets(ReadOnlySpan<ID3D11RenderTargetView> renderTargetViews, ID3D11DepthStencilView? depthStencilView)
    {
        this.VerifyNotDisposed();
        // renderTargetViews may be an empty span and depthStencilView may be null; both are
        // forwarded unchanged.
        InnerRef.OMSetRenderTargets(renderTargetViews, depthStencilView);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers)
    {
        this.VerifyNotDisposed();
        InnerRef.PSSetConstantBuffers(startSlot, constantBuffers);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers)
    {
        this.VerifyNotDisposed();
        InnerRef.PSSetSamplers(startSlot, samplers);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetShader(ID3D11PixelShader? pixelShader)
    {
        this.VerifyNotDisposed();
        InnerRef.PSSetShader(pixelShader);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
    {
        this.VerifyNotDisposed();
        InnerRef.PSSetShaderResources(startSlot, shaderResourceViews);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ResolveSubresource(ID3D11Resource destinationResource, int destinationSubresource, ID3D11Resource sourceResource, int sourceSubresource, DxgiFormat format)
    {
        this.VerifyNotDisposed();
        InnerRef.ResolveSubresource(destinationResource, destinationSubresource, sourceResource, sourceSubresource, format);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RSSetScissorRects(ReadOnlySpan<RectInt32> scissorRects)
    {
        this.VerifyNotDisposed();
        InnerRef.RSSetScissorRects(scissorRects);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RSSetState(ID3D11RasterizerState? rasterizerState)
    {
        this.VerifyNotDisposed();
        InnerRef.RSSetState(rasterizerState);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RSSetViewports(ReadOnlySpan<D3D11Viewport> viewports)
    {
        this.VerifyNotDisposed();
        InnerRef.RSSetViewports(viewports);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Unmap(ID3D11Resource resource, int subresource)
    {
        this.VerifyNotDisposed();
        // Takes the same resource and subresource index that were given to Map for that mapping.
        InnerRef.Unmap(resource, subresource);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UpdateSubresource(ID3D11Resource destinationResource, int destinationSubresource, ref readonly D3D11Box? destinationBox, nint sourceData, int sourceRowPitch, int sourceDepthPitch)
    {
        this.VerifyNotDisposed();
        // sourceData is a raw native address; the proxy never reads it, only forwards it with the
        // row and depth pitches that describe how the caller's data is laid out.
        InnerRef.UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void VSSetShader(ID3D11VertexShader vertexShader)
    {
        this.VerifyNotDisposed();
        InnerRef.VSSetShader(vertexShader);
    }

#pragma warning disable CS0618, CA1816 // Type or member is obsolete
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
#pragma warning restore CS0618, CA1816 // Type or member is obsolete

    /// <summary>
    /// Calls made through the ID3D11DeviceContext1 interface type land in the public
    /// CopySubresourceRegion1, so they get the same disposal check and forwarding.
    /// </summary>
    void ID3D11DeviceContext1.CopySubresourceRegion1(ID3D11Resource dstResource, int dstSubresource, int dstX, int dstY, int dstZ, ID3D11Resource srcResource, int srcSubresource, ref readonly D3D11Box? srcBox, D3D11CopyFlags copyFlags)
    {
        this.CopySubresourceRegion1(dstResource, dstSubresource, dstX, dstY, dstZ, srcResource, srcSubresource, in srcBox, copyFlags);
    }

    /// <summary>
    /// Routes the base-interface copy call into the public method, passing the box on by reference.
    /// </summary>
    void ID3D11DeviceContext.CopySubresourceRegion(ID3D11Resource destinationResource, int destinationSubresource, int destinationX, int destinationY, int destinationZ, ID3D11Resource sourceResource, int sourceSubresource, ref readonly D3D11Box? sourceBox)
    {
        this.CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
    }

    /// <summary>
    /// Routes UpdateSubresource called through the base interface into the public method; the
    /// disposal check runs once, inside that method.
    /// </summary>
    void ID3D11DeviceContext.UpdateSubresource(ID3D11Resource destinationResource, int destinationSubresource, ref readonly D3D11Box? destinationBox, nint sourceData, int sourceRowPitch, int sourceDepthPitch)
    {
        this.UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
    }
}
