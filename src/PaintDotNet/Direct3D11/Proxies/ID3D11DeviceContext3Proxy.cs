/*
 * Wraps a Direct3D 11 device context behind the same ID3D11DeviceContext3 interface, so the proxy
 * can stand wherever the context is expected. Every member first runs the disposal check, then
 * passes its arguments unchanged to InnerRef, the wrapped object held by the ObjectRefProxy base,
 * and returns whatever that call returns. Members that also appear on older context interfaces
 * with the same signature are implemented explicitly and route to the matching public method, so
 * both paths share one check-then-forward body. The proxy keeps no state of its own, so ordering
 * rules between calls, such as pairing Map with Unmap, are left to the wrapped context.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D;
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct3D11.Proxies;

/// <summary>
/// Any interface member added here should keep the same check-then-forward shape, so that no call
/// reaches InnerRef without first passing VerifyNotDisposed.
/// </summary>
internal sealed class ID3D11DeviceContext3Proxy
    : ObjectRefProxy<ID3D11DeviceContext3>
    , ID3D11DeviceContext3
{
    /// <summary>
    /// AggressiveInlining asks the JIT to inline these short bodies into callers, so the wrapper
    /// adds little beyond the check and one interface call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DeviceContext3Proxy(ID3D11DeviceContext3 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The check runs on the wrapped object itself, not on the proxy, so a context that is
        // already disposed is caught at construction instead of at the first forwarded call.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Flush1(D3D11ContextType contextType, SafeHandle hEvent)
    {
        // The check comes before the forward in every member, so InnerRef is only reached after
        // the proxy has passed it.
        VerifyNotDisposed();
        InnerRef.Flush1(contextType, hEvent);
    }

    /// <summary>
    /// Explicit ID3D11DeviceContext1 implementation; calls made through that interface land here
    /// and are handed to the public overload below.
    /// </summary>
    void ID3D11DeviceContext1.CopySubresourceRegion1(
        ID3D11Resource dstResource,
        int dstSubresource,
        int dstX,
        int dstY,
        int dstZ,
        ID3D11Resource srcResource,
        int srcSubresource,
        in D3D11Box? srcBox,
        D3D11CopyFlags copyFlags)
    {
        // This binds to the public CopySubresourceRegion1, not back to this method, because an
        // explicit implementation cannot be named without the interface, so there is no recursion;
        // srcBox is passed on by reference as an in argument.
        CopySubresourceRegion1(dstResource, dstSubresource, dstX, dstY, dstZ, srcResource, srcSubresource, in srcBox, copyFlags);
    }

    /// <summary>
    /// Shared by direct callers and the explicit interface path, so the disposal check for this
    /// operation lives in one place.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopySubresourceRegion1(
        ID3D11Resource dstResource,
        int dstSubresource,
        int dstX,
        int dstY,
        int dstZ,
        ID3D11Resource srcResource,
        int srcSubresource,
        in D3D11Box? srcBox,
        D3D11CopyFlags copyFlags)
    {
        VerifyNotDisposed();
        InnerRef.CopySubresourceRegion1(dstResource, dstSubresource, dstX, dstY, dstZ, srcResource, srcSubresource, in srcBox, copyFlags);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearDepthStencilView(
        ID3D11DepthStencilView depthStencilView,
        D3D11ClearFlags clearFlags,
        float depth,
        byte stencil)
    {
        VerifyNotDisposed();
        InnerRef.ClearDepthStencilView(depthStencilView, clearFlags, depth, stencil);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearRenderTargetView(
        ID3D11RenderTargetView renderTargetView,
        ReadOnlySpan<float> color)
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
    public void CopyResource(
        ID3D11Resource dstResource,
        ID3D11Resource srcResource)
    {
        VerifyNotDisposed();
        InnerRef.CopyResource(dstResource, srcResource);
    }

    /// <summary>
    /// The same explicit-to-public routing as CopySubresourceRegion1, here for the base
    /// ID3D11DeviceContext member.
    /// </summary>
    void ID3D11DeviceContext.CopySubresourceRegion(
        ID3D11Resource destinationResource,
        int destinationSubresource,
        int destinationX,
        int destinationY,
        int destinationZ,
        ID3D11Resource sourceResource,
        int sourceSubresource,
        in D3D11Box? sourceBox)
    {
        // Resolves to the public CopySubresourceRegion below, since the explicit member is not
        // reachable by its simple name.
        CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopySubresourceRegion(
        ID3D11Resource destinationResource,
        int destinationSubresource,
        int destinationX,
        int destinationY,
        int destinationZ,
        ID3D11Resource sourceResource,
        int sourceSubresource,
        in D3D11Box? sourceBox)
    {
        VerifyNotDisposed();
        InnerRef.CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
    }

    /// <summary>
    /// Slot setters like this forward startSlot and the span as given; an empty span goes through
    /// as is, and the proxy itself does no range checking on slots.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetConstantBuffers(
        int startSlot,
        ReadOnlySpan<ID3D11Buffer> constantBuffers)
    {
        VerifyNotDisposed();
        InnerRef.CSSetConstantBuffers(startSlot, constantBuffers);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetSamplers(
        int startSlot,
        ReadOnlySpan<ID3D11SamplerState> samplers)
    {
        VerifyNotDisposed();
        InnerRef.CSSetSamplers(startSlot, samplers);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetShader(
        ID3D11ComputeShader computeShader)
    {
        VerifyNotDisposed();
        InnerRef.CSSetShader(computeShader);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetShaderResources(
        int startSlot,
        ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
    {
        VerifyNotDisposed();
        InnerRef.CSSetShaderResources(startSlot, shaderResourceViews);
    }

    /// <summary>
    /// The view span and the initial-count span are forwarded independently; the proxy does not
    /// compare their lengths, so matching them is up to the caller and the wrapped context.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CSSetUnorderedAccessViews(
        int startSlot,
        ReadOnlySpan<ID3D11UnorderedAccessView> unorderedAccessViews,
        ReadOnlySpan<uint> uavInitialCounts)
    {
        VerifyNotDisposed();
        InnerRef.CSSetUnorderedAccessViews(startSlot, unorderedAccessViews, uavInitialCounts);
    }

    /// <summary>
    /// Group counts, zero included, go through unchanged; the dispatch uses whatever compute shader
    /// and bindings were set earlier on this same context through CSSetShader and the other CS
    /// setters.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Dispatch(
        int threadGroupCountX,
        int threadGroupCountY,
        int threadGroupCountZ)
    {
        VerifyNotDisposed();
        InnerRef.Dispatch(threadGroupCountX, threadGroupCountY, threadGroupCountZ);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Draw(
        int vertexCount,
        int startVertexLocation)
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
    public void IASetInputLayout(
        ID3D11InputLayout inputLayout)
    {
        VerifyNotDisposed();
        InnerRef.IASetInputLayout(inputLayout);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void IASetPrimitiveTopology(
        D3DPrimitiveTopology topology)
    {
        VerifyNotDisposed();
        InnerRef.IASetPrimitiveTopology(topology);
    }

    /// <summary>
    /// Buffers, strides and offsets are parallel spans counted from startSlot; the proxy forwards
    /// them without checking that their lengths agree.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void IASetVertexBuffers(
        int startSlot,
        ReadOnlySpan<ID3D11Buffer> vertexBuffers,
        ReadOnlySpan<uint> strides,
        ReadOnlySpan<uint> offsets)
    {
        VerifyNotDisposed();
        InnerRef.IASetVertexBuffers(startSlot, vertexBuffers, strides, offsets);
    }

    /// <summary>
    /// Returns the wrapped context's result directly; a successful Map is meant to be matched by
    /// Unmap on the same resource and subresource, which the proxy does not track.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public D3D11MappedSubresourceExtent Map(
        ID3D11Resource resource,
        int subresource,
        D3D11Map mapType,
        D3D11MapFlags mapFlags)
    {
        // There is no try block here, so any exception thrown by the wrapped Map reaches the
        // caller unchanged.
        VerifyNotDisposed();
        return InnerRef.Map(resource, subresource, mapType, mapFlags);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OMSetBlendState(
        ID3D11BlendState blendState,
        ReadOnlySpan<float> blendFactor,
        uint sampleMask)
    {
        VerifyNotDisposed();
        InnerRef.OMSetBlendState(blendState, blendFactor, sampleMask);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OMSetDepthStencilState(
        ID3D11DepthStencilState depthStencilState,
        uint stencilRef)
    {
        VerifyNotDisposed();
        InnerRef.OMSetDepthStencilState(depthStencilState, stencilRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OMSetRenderTargets(
        ReadOnlySpan<ID3D11RenderTargetView> renderTargetViews,
        ID3D11DepthStencilView depthStencilView)
    {
        VerifyNotDisposed();
        InnerRef.OMSetRenderTargets(renderTargetViews, depthStencilView);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetConstantBuffers(
        int startSlot,
        ReadOnlySpan<ID3D11Buffer> constantBuffers)
    {
        VerifyNotDisposed();
        InnerRef.PSSetConstantBuffers(startSlot, constantBuffers);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetSamplers(
        int startSlot,
        ReadOnlySpan<ID3D11SamplerState> samplers)
    {
        VerifyNotDisposed();
        InnerRef.PSSetSamplers(startSlot, samplers);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetShader(
        ID3D11PixelShader pixelShader)
    {
        VerifyNotDisposed();
        InnerRef.PSSetShader(pixelShader);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PSSetShaderResources(
        int startSlot,
        ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
    {
        VerifyNotDisposed();
        InnerRef.PSSetShaderResources(startSlot, shaderResourceViews);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ResolveSubresource(
        ID3D11Resource destinationResource,
        int destinationSubresource,
        ID3D11Resource sourceResource,
        int sourceSubresource,
        DxgiFormat format)
    {
        VerifyNotDisposed();
        InnerRef.ResolveSubresource(destinationResource, destinationSubresource, sourceResource, sourceSubresource, format);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RSSetScissorRects(
        ReadOnlySpan<RectInt32> scissorRects)
    {
        VerifyNotDisposed();
        InnerRef.RSSetScissorRects(scissorRects);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RSSetState(
        ID3D11RasterizerState rasterizerState)
    {
        VerifyNotDisposed();
        InnerRef.RSSetState(rasterizerState);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RSSetViewports(
        ReadOnlySpan<D3D11Viewport> viewports)
    {
        VerifyNotDisposed();
        InnerRef.RSSetViewports(viewports);
    }

    /// <summary>
    /// Unmap goes through the same disposal check as Map, so both halves of one mapping have to
    /// pass that check.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Unmap(
        ID3D11Resource resource,
        int subresource)
    {
        VerifyNotDisposed();
        InnerRef.Unmap(resource, subresource);
    }

    /// <summary>
    /// Explicit ID3D11DeviceContext member, routed to the public UpdateSubresource, which holds the
    /// check.
    /// </summary>
    void ID3D11DeviceContext.UpdateSubresource(
        ID3D11Resource destinationResource,
        int destinationSubresource,
        in D3D11Box? destinationBox,
        nint sourceData,
        int sourceRowPitch,
        int sourceDepthPitch)
    {
        UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
    }

    /// <summary>
    /// sourceData is a raw native address, so the memory it points to must stay valid, laid out by
    /// sourceRowPitch and sourceDepthPitch, for the whole call; the proxy only passes the address
    /// along.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UpdateSubresource(
        ID3D11Resource destinationResource,
        int destinationSubresource,
        in D3D11Box? destinationBox,
        nint sourceData,
        int sourceRowPitch,
        int sourceDepthPitch)
    {
        VerifyNotDisposed();
        InnerRef.UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void VSSetShader(
        ID3D11VertexShader vertexShader)
    {
        VerifyNotDisposed();
        InnerRef.VSSetShader(vertexShader);
    }

    /// <summary>
    /// The error-level Obsolete attribute turns any call that binds to this member into a compile
    /// error; the body still checks disposal and forwards by casting InnerRef to IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
