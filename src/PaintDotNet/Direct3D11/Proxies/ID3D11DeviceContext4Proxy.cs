/*
 * Wraps an ID3D11DeviceContext4 reference so that each call made through the wrapper is checked
 * for disposal before it reaches the wrapped context held in InnerRef. Each public method calls
 * the proxy's VerifyNotDisposed and then passes its arguments unchanged to the method of the same
 * name on InnerRef, returning InnerRef's result where there is one. Three explicit interface
 * implementations cover the CopySubresourceRegion, CopySubresourceRegion1 and UpdateSubresource
 * signatures and route back into the public methods, so the check runs whichever interface the
 * caller holds. The class keeps no state of its own beyond what the base proxy holds.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    /// <summary>
    /// The class is sealed and declares no fields; the wrapped reference is kept by the
    /// ObjectRefProxy base and reached through InnerRef.
    /// </summary>
    internal sealed class ID3D11DeviceContext4Proxy
        : ObjectRefProxy<ID3D11DeviceContext4>
        , ID3D11DeviceContext4
    {
        /// <summary>
        /// AggressiveInlining is only a hint to the JIT; it lets these thin forwarders fold into
        /// their callers without changing what they do.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ID3D11DeviceContext4Proxy(ID3D11DeviceContext4 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // C# runs the base constructor first, so objectRef has already been handed to
            // ObjectRefProxy when this check on the wrapped object runs.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Explicit implementation for callers that hold the ID3D11DeviceContext1 interface rather
        /// than the proxy type.
        /// </summary>
        void ID3D11DeviceContext1.CopySubresourceRegion1(ID3D11Resource dstResource, int dstSubresource, int dstX, int dstY, int dstZ, ID3D11Resource srcResource, int srcSubresource, in D3D11Box? srcBox, D3D11CopyFlags copyFlags)
        {
            // Inside the class, this.CopySubresourceRegion1 binds to the public method below and
            // not to this explicit one, so the call does not recurse and still passes the disposal
            // check; srcBox is passed by in reference.
            this.CopySubresourceRegion1(dstResource, dstSubresource, dstX, dstY, dstZ, srcResource, srcSubresource, in srcBox, copyFlags);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush1(D3D11ContextType contextType, SafeHandle hEvent)
        {
            // The proxy is checked before InnerRef is touched, so the context type and event
            // handle reach the wrapped context only from a proxy that passes the check.
            this.VerifyNotDisposed();
            this.InnerRef.Flush1(contextType, hEvent);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopySubresourceRegion1(ID3D11Resource dstResource, int dstSubresource, int dstX, int dstY, int dstZ, ID3D11Resource srcResource, int srcSubresource, in D3D11Box? srcBox, D3D11CopyFlags copyFlags)
        {
            this.VerifyNotDisposed();
            this.InnerRef.CopySubresourceRegion1(dstResource, dstSubresource, dstX, dstY, dstZ, srcResource, srcSubresource, in srcBox, copyFlags);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ClearDepthStencilView(ID3D11DepthStencilView depthStencilView, D3D11ClearFlags clearFlags, float depth, byte stencil)
        {
            this.VerifyNotDisposed();
            // clearFlags selects which of the depth and stencil planes the wrapped context clears,
            // so depth or stencil has no effect when its flag is absent.
            this.InnerRef.ClearDepthStencilView(depthStencilView, clearFlags, depth, stencil);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ClearRenderTargetView(ID3D11RenderTargetView renderTargetView, ReadOnlySpan<float> color)
        {
            this.VerifyNotDisposed();
            // D3D11 reads color as four floats, red, green, blue and alpha; the span is handed on
            // as given.
            this.InnerRef.ClearRenderTargetView(renderTargetView, color);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ClearState()
        {
            this.VerifyNotDisposed();
            // ClearState resets the wrapped context's pipeline bindings to their defaults, so any
            // shaders, views or states set earlier through this proxy must be set again
            // afterwards.
            this.InnerRef.ClearState();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyResource(ID3D11Resource dstResource, ID3D11Resource srcResource)
        {
            this.VerifyNotDisposed();
            this.InnerRef.CopyResource(dstResource, srcResource);
        }

        /// <summary>
        /// Same routing as CopySubresourceRegion1 above, for callers holding the base
        /// ID3D11DeviceContext interface; it binds to the public overload and keeps the check.
        /// </summary>
        void ID3D11DeviceContext.CopySubresourceRegion(ID3D11Resource destinationResource, int destinationSubresource, int destinationX, int destinationY, int destinationZ, ID3D11Resource sourceResource, int sourceSubresource, in D3D11Box? sourceBox)
        {
            this.CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopySubresourceRegion(ID3D11Resource destinationResource, int destinationSubresource, int destinationX, int destinationY, int destinationZ, ID3D11Resource sourceResource, int sourceSubresource, in D3D11Box? sourceBox)
        {
            this.VerifyNotDisposed();
            this.InnerRef.CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers)
        {
            this.VerifyNotDisposed();
            // startSlot is the first slot written; with startSlot 2 and a span of three buffers,
            // slots 2, 3 and 4 are set on the compute stage.
            this.InnerRef.CSSetConstantBuffers(startSlot, constantBuffers);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers)
        {
            this.VerifyNotDisposed();
            this.InnerRef.CSSetSamplers(startSlot, samplers);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CSSetShader(ID3D11ComputeShader computeShader)
        {
            this.VerifyNotDisposed();
            this.InnerRef.CSSetShader(computeShader);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
        {
            this.VerifyNotDisposed();
            this.InnerRef.CSSetShaderResources(startSlot, shaderResourceViews);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CSSetUnorderedAccessViews(int startSlot, ReadOnlySpan<ID3D11UnorderedAccessView> unorderedAccessViews, ReadOnlySpan<uint> uavInitialCounts)
        {
            this.VerifyNotDisposed();
            // D3D11 reads one initial count per view from uavInitialCounts, so the two spans line
            // up by index.
            this.InnerRef.CSSetUnorderedAccessViews(startSlot, unorderedAccessViews, uavInitialCounts);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispatch(int threadGroupCountX, int threadGroupCountY, int threadGroupCountZ)
        {
            this.VerifyNotDisposed();
            // Example: Dispatch(4, 2, 1) launches 4 × 2 × 1 = 8 thread groups of the compute
            // shader bound through CSSetShader.
            this.InnerRef.Dispatch(threadGroupCountX, threadGroupCountY, threadGroupCountZ);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Draw(int vertexCount, int startVertexLocation)
        {
            this.VerifyNotDisposed();
            // Draw(6, 3) draws six vertices, starting at vertex 3 of the bound vertex buffers, so
            // vertices 3 through 8 are read.
            this.InnerRef.Draw(vertexCount, startVertexLocation);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush()
        {
            this.VerifyNotDisposed();
            // Flush submits queued commands to the GPU and does not wait for them to finish.
            this.InnerRef.Flush();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void IASetInputLayout(ID3D11InputLayout inputLayout)
        {
            this.VerifyNotDisposed();
            this.InnerRef.IASetInputLayout(inputLayout);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void IASetPrimitiveTopology(D3DPrimitiveTopology topology)
        {
            this.VerifyNotDisposed();
            this.InnerRef.IASetPrimitiveTopology(topology);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void IASetVertexBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> vertexBuffers, ReadOnlySpan<uint> strides, ReadOnlySpan<uint> offsets)
        {
            this.VerifyNotDisposed();
            // Entry i of vertexBuffers, strides and offsets together describe input slot startSlot
            // + i.
            this.InnerRef.IASetVertexBuffers(startSlot, vertexBuffers, strides, offsets);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public D3D11MappedSubresourceExtent Map(ID3D11Resource resource, int subresource, D3D11Map mapType, D3D11MapFlags mapFlags)
        {
            this.VerifyNotDisposed();
            // The extent from InnerRef is returned unchanged; the mapping stays open until Unmap
            // is called with the same resource and subresource.
            return this.InnerRef.Map(resource, subresource, mapType, mapFlags);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void OMSetBlendState(ID3D11BlendState blendState, ReadOnlySpan<float> blendFactor, uint sampleMask)
        {
            this.VerifyNotDisposed();
            // D3D11 reads blendFactor as four floats when the blend state uses a blend factor;
            // sampleMask passes through as is.
            this.InnerRef.OMSetBlendState(blendState, blendFactor, sampleMask);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void OMSetDepthStencilState(ID3D11DepthStencilState depthStencilState, uint stencilRef)
        {
            this.VerifyNotDisposed();
            this.InnerRef.OMSetDepthStencilState(depthStencilState, stencilRef);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void OMSetRenderTargets(ReadOnlySpan<ID3D11RenderTargetView> renderTargetViews, ID3D11DepthStencilView depthStencilView)
        {
            this.VerifyNotDisposed();
            // The render target views and the depth-stencil view are bound in one call, replacing
            // the output-merger targets set before on the wrapped context.
            this.InnerRef.OMSetRenderTargets(renderTargetViews, depthStencilView);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers)
        {
            this.VerifyNotDisposed();
            this.InnerRef.PSSetConstantBuffers(startSlot, constantBuffers);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers)
        {
            this.VerifyNotDisposed();
            this.InnerRef.PSSetSamplers(startSlot, samplers);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PSSetShader(ID3D11PixelShader pixelShader)
        {
            this.VerifyNotDisposed();
            this.InnerRef.PSSetShader(pixelShader);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
        {
            this.VerifyNotDisposed();
            this.InnerRef.PSSetShaderResources(startSlot, shaderResourceViews);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ResolveSubresource(ID3D11Resource destinationResource, int destinationSubresource, ID3D11Resource sourceResource, int sourceSubresource, Dxgi.DxgiFormat format)
        {
            this.VerifyNotDisposed();
            // format is the format in which the multisampled source is resolved into the
            // destination subresource.
            this.InnerRef.ResolveSubresource(destinationResource, destinationSubresource, sourceResource, sourceSubresource, format);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RSSetScissorRects(ReadOnlySpan<RectInt32> scissorRects)
        {
            this.VerifyNotDisposed();
            // Each RectInt32 in the span becomes one scissor rectangle, in the same order, on the
            // wrapped context.
            this.InnerRef.RSSetScissorRects(scissorRects);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RSSetState(ID3D11RasterizerState rasterizerState)
        {
            this.VerifyNotDisposed();
            this.InnerRef.RSSetState(rasterizerState);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RSSetViewports(ReadOnlySpan<D3D11Viewport> viewports)
        {
            this.VerifyNotDisposed();
            // Viewport i in the span becomes viewport i on the wrapped context.
            this.InnerRef.RSSetViewports(viewports);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Unmap(ID3D11Resource resource, int subresource)
        {
            this.VerifyNotDisposed();
            // Pairs with Map above; the resource and subresource must match the ones that were
            // mapped.
            this.InnerRef.Unmap(resource, subresource);
        }

        /// <summary>
        /// Explicit form for the base interface; it calls the public overload so the same disposal
        /// check runs.
        /// </summary>
        void ID3D11DeviceContext.UpdateSubresource(ID3D11Resource destinationResource, int destinationSubresource, in D3D11Box? destinationBox, nint sourceData, int sourceRowPitch, int sourceDepthPitch)
        {
            // sourceData is a raw native address; with a row pitch of 1024, each source row starts
            // 1024 bytes after the row before it.
            this.UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void UpdateSubresource(ID3D11Resource destinationResource, int destinationSubresource, in D3D11Box? destinationBox, nint sourceData, int sourceRowPitch, int sourceDepthPitch)
        {
            this.VerifyNotDisposed();
            // When destinationBox is null, D3D11 writes the whole destination subresource.
            this.InnerRef.UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void VSSetShader(ID3D11VertexShader vertexShader)
        {
            this.VerifyNotDisposed();
            this.InnerRef.VSSetShader(vertexShader);
        }

        /// <summary>
        /// Obsolete with error set makes any direct call to this member a compile error, while the
        /// explicit implementation is still allowed; IInternalImpl is not in this class's base
        /// list, so it reaches the class through ID3D11DeviceContext4.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The cast to IInternalImpl is needed because the member exists only as an explicit
            // interface implementation.
            this.VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }
}
