/*
 * Wraps a native Direct3D 11 device context behind the program's ID3D11DeviceContext interface,
 * turning managed wrapper arguments into native COM pointers before each call. Most methods follow
 * one order: resolve each wrapper through ComObject.GetIUnknown into a ComPtr (throwing on a
 * failed HRESULT), acquire a SelfHandle, then call the native method with int arguments cast to
 * uint. Setters that take lists copy the wrappers into a ComPtrArray of at least one element, and
 * pin value spans with fixed. Map also bounds the mapped memory by a byte size derived from the
 * resource's description, unmapping again if that step fails. Static factories build wrappers or
 * proxies from raw pointers, and their Try forms query the interface first.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct3D11
{
    [ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11DeviceContext>]
    internal unsafe partial class D3D11DeviceContext(TerraFX.Interop.DirectX.ID3D11DeviceContext* pObject)
        : D3D11DeviceChild((TerraFX.Interop.DirectX.ID3D11DeviceChild*)(PID3D11DeviceContext)pObject), ID3D11DeviceContext
    {
        public void ClearState()
        {
            using SelfHandle self = AcquireSelfHandle();
            // Resets the native context's pipeline state; there are no arguments to convert, so
            // only the handle is needed.
            self.pD3D11DeviceContext->ClearState();
        }

        public void CopyResource(ID3D11Resource dstResource, ID3D11Resource srcResource)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pDstResource = default;
            // Native references are resolved before the SelfHandle is taken, so a failed
            // conversion throws before any native call is made; each ComPtr holds its reference
            // until the method returns, past the native call.
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(dstResource, pDstResource.GetAddressOf()).ThrowOnError();

            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pSrcResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(srcResource, pSrcResource.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            // Both ComPtrs are still in scope here, so the pointers passed in stay referenced for
            // the whole native copy.
            self.pD3D11DeviceContext->CopyResource(pDstResource, pSrcResource);
        }

        public void Flush()
        {
            using SelfHandle self = AcquireSelfHandle();
            // Forwards directly to the native Flush; nothing is converted or checked first.
            self.pD3D11DeviceContext->Flush();
        }

        public void IASetInputLayout(ID3D11InputLayout inputLayout)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11InputLayout> pInputLayout = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11InputLayout>(inputLayout, pInputLayout.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            self.pD3D11DeviceContext->IASetInputLayout(pInputLayout);
        }

        public void IASetPrimitiveTopology(D3DPrimitiveTopology topology)
        {
            using SelfHandle self = AcquireSelfHandle();
            // The managed enum is cast straight to the native topology type, so its numeric value
            // is passed through unchanged.
            self.pD3D11DeviceContext->IASetPrimitiveTopology((D3D_PRIMITIVE_TOPOLOGY)topology);
        }

        public void IASetVertexBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> vertexBuffers, ReadOnlySpan<uint> strides, ReadOnlySpan<uint> offsets)
        {
            // All three spans describe the same slots, so strides and offsets must have exactly
            // one entry per buffer or the call throws before touching native state.
            int numBuffers = vertexBuffers.Length;
            if (strides.Length != numBuffers) throw new ArgumentException("strides.Length must equal vertexBuffers.Length", nameof(strides));
            if (offsets.Length != numBuffers) throw new ArgumentException("offsets.Length must equal vertexBuffers.Length", nameof(offsets));

            // Keeps the array at least one element long so the address of element 0 taken below
            // lies inside it even when no buffers are given; e.g. 0 buffers gives a one-element
            // array but a native count of 0.
            int nativeNumBuffers = Math.Max(1, numBuffers);

            using ComPtrArray<TerraFX.Interop.DirectX.ID3D11Buffer> nativeVertexBuffers = new(nativeNumBuffers);
            // Fills one native pointer per wrapper, in order, so element i of the array matches
            // vertexBuffers[i], strides[i] and offsets[i].
            GetNativePointers(vertexBuffers, nativeVertexBuffers);

            using SelfHandle self = AcquireSelfHandle();
            // Pinning an empty span yields a null pointer, which is what reaches the native call
            // when no buffers are passed.
            fixed (uint* pStrides = &strides.GetPinnableReference())
            fixed (uint* pOffsets = &offsets.GetPinnableReference())
            {
                // Only numBuffers entries are read by the native call, never the padding element
                // added when the span is empty.
                self.pD3D11DeviceContext->IASetVertexBuffers((uint)startSlot, (uint)numBuffers, (TerraFX.Interop.DirectX.ID3D11Buffer**)nativeVertexBuffers.GetAddressOfElement(0), pStrides, pOffsets);
            }
        }

        public void VSSetShader(ID3D11VertexShader vertexShader)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11VertexShader> pVertexShader = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11VertexShader>(vertexShader, pVertexShader.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            // Binds the vertex shader with no class instances: a default (null) instance array and
            // a count of 0.
            self.pD3D11DeviceContext->VSSetShader(pVertexShader, default, 0);
        }

        public void PSSetShader(ID3D11PixelShader pixelShader)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11PixelShader> pPixelShader = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11PixelShader>(pixelShader, pPixelShader.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            // Same binding form as VSSetShader: a default instance pointer and a count of 0.
            self.pD3D11DeviceContext->PSSetShader(pPixelShader, default, 0);
        }

        public void PSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
        {
            int numSRVs = shaderResourceViews.Length;
            // Same padding rule as IASetVertexBuffers: the array has at least one element while
            // the native count stays numSRVs.
            int nativeNumSRVs = Math.Max(1, numSRVs);

            using ComPtrArray<TerraFX.Interop.DirectX.ID3D11ShaderResourceView> nativeSRVs = new(nativeNumSRVs);
            GetNativePointers(shaderResourceViews, nativeSRVs);

            using SelfHandle self = AcquireSelfHandle();
            // The native call binds numSRVs views starting at startSlot, taken from the array in
            // span order.
            self.pD3D11DeviceContext->PSSetShaderResources((uint)startSlot, (uint)numSRVs, (TerraFX.Interop.DirectX.ID3D11ShaderResourceView**)nativeSRVs.GetAddressOfElement(0));
        }

        public void PSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers)
        {
            int numSamplers = samplers.Length;
            // Padded to one element for an empty span so element 0 has an address; the count
            // passed on is still numSamplers.
            int nativeNumSamplers = Math.Max(1, numSamplers);

            using ComPtrArray<TerraFX.Interop.DirectX.ID3D11SamplerState> nativeSamplers = new(nativeNumSamplers);
            GetNativePointers(samplers, nativeSamplers);

            using SelfHandle self = AcquireSelfHandle();
            // Samplers are bound to consecutive slots from startSlot, one per span entry.
            self.pD3D11DeviceContext->PSSetSamplers((uint)startSlot, (uint)numSamplers, (TerraFX.Interop.DirectX.ID3D11SamplerState**)nativeSamplers.GetAddressOfElement(0));
        }

        public void PSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers)
        {
            int numCBs = constantBuffers.Length;
            // Padded like the other list setters; a zero-length span binds zero constant buffers.
            int nativeNumCBs = Math.Max(1, numCBs);

            using ComPtrArray<TerraFX.Interop.DirectX.ID3D11Buffer> nativeCBs = new(nativeNumCBs);
            GetNativePointers(constantBuffers, nativeCBs);

            using SelfHandle self = AcquireSelfHandle();
            // Binds numCBs buffers to the pixel stage starting at startSlot.
            self.pD3D11DeviceContext->PSSetConstantBuffers((uint)startSlot, (uint)numCBs, (TerraFX.Interop.DirectX.ID3D11Buffer**)nativeCBs.GetAddressOfElement(0));
        }

        public void CSSetShader(ID3D11ComputeShader computeShader)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11ComputeShader> pComputeShader = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11ComputeShader>(computeShader, pComputeShader.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            // Binds the compute shader with no class instances, as the other stage setters do.
            self.pD3D11DeviceContext->CSSetShader(pComputeShader, default, 0);
        }

        public void CSSetShaderResources(int startSlot, ReadOnlySpan<ID3D11ShaderResourceView> shaderResourceViews)
        {
            int numSRVs = shaderResourceViews.Length;
            // Compute-stage counterpart of PSSetShaderResources, with the same padding to one
            // element.
            int nativeNumSRVs = Math.Max(1, numSRVs);

            using ComPtrArray<TerraFX.Interop.DirectX.ID3D11ShaderResourceView> nativeSRVs = new(nativeNumSRVs);
            GetNativePointers(shaderResourceViews, nativeSRVs);

            using SelfHandle self = AcquireSelfHandle();
            // Binds numSRVs views to the compute stage starting at startSlot.
            self.pD3D11DeviceContext->CSSetShaderResources((uint)startSlot, (uint)numSRVs, (TerraFX.Interop.DirectX.ID3D11ShaderResourceView**)nativeSRVs.GetAddressOfElement(0));
        }

        public void CSSetSamplers(int startSlot, ReadOnlySpan<ID3D11SamplerState> samplers)
        {
            int numSamplers = samplers.Length;
            // Padded like the other setters so an empty span still has an element 0 to point at.
            int nativeNumSamplers = Math.Max(1, numSamplers);

            using ComPtrArray<TerraFX.Interop.DirectX.ID3D11SamplerState> nativeSamplers = new(nativeNumSamplers);
            GetNativePointers(samplers, nativeSamplers);

            using SelfHandle self = AcquireSelfHandle();
            // Binds numSamplers samplers to the compute stage starting at startSlot.
            self.pD3D11DeviceContext->CSSetSamplers((uint)startSlot, (uint)numSamplers, (TerraFX.Interop.DirectX.ID3D11SamplerState**)nativeSamplers.GetAddressOfElement(0));
        }

        public void CSSetConstantBuffers(int startSlot, ReadOnlySpan<ID3D11Buffer> constantBuffers)
        {
            int numCBs = constantBuffers.Length;
            // Same padding as PSSetConstantBuffers; the native count remains numCBs.
            int nativeNumCBs = Math.Max(1, numCBs);

            using ComPtrArray<TerraFX.Interop.DirectX.ID3D11Buffer> nativeCBs = new(nativeNumCBs);
            GetNativePointers(constantBuffers, nativeCBs);

            using SelfHandle self = AcquireSelfHandle();
            // Binds numCBs constant buffers to the compute stage starting at startSlot.
            self.pD3D11DeviceContext->CSSetConstantBuffers((uint)startSlot, (uint)numCBs, (TerraFX.Interop.DirectX.ID3D11Buffer**)nativeCBs.GetAddressOfElement(0));
        }

        public void CSSetUnorderedAccessViews(int startSlot, ReadOnlySpan<ID3D11UnorderedAccessView> unorderedAccessViews, ReadOnlySpan<uint> uavInitialCounts)
        {
            int numUAVs = unorderedAccessViews.Length;
            // Initial counts are optional: an empty span is allowed, and otherwise it needs one
            // count per view; e.g. two views with counts [0, 5] pass, two views with one count
            // throw.
            if (!uavInitialCounts.IsEmpty && uavInitialCounts.Length != numUAVs) throw new ArgumentException("uavInitialCounts must be empty or have a Length equal to unorderedAccessViews.Length", nameof(uavInitialCounts));
            int nativeNumUAVs = Math.Max(1, numUAVs);

            using ComPtrArray<TerraFX.Interop.DirectX.ID3D11UnorderedAccessView> nativeUAVs = new(nativeNumUAVs);
            GetNativePointers(unorderedAccessViews, nativeUAVs);

            using SelfHandle self = AcquireSelfHandle();
            // When uavInitialCounts is empty, pinning yields a null pointer, so the native call
            // receives no initial counts.
            fixed (uint* pUAVInitialCounts = &uavInitialCounts.GetPinnableReference())
            {
                self.pD3D11DeviceContext->CSSetUnorderedAccessViews((uint)startSlot, (uint)numUAVs, (TerraFX.Interop.DirectX.ID3D11UnorderedAccessView**)nativeUAVs.GetAddressOfElement(0), pUAVInitialCounts);
            }
        }

        public void RSSetState(ID3D11RasterizerState rasterizerState)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11RasterizerState> pRasterizerState = default;
            // Resolves the rasterizer state to its native interface before taking the handle, so a
            // failure leaves the context untouched.
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11RasterizerState>(rasterizerState, pRasterizerState.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            self.pD3D11DeviceContext->RSSetState(pRasterizerState);
        }

        public void RSSetViewports(ReadOnlySpan<D3D11Viewport> viewports)
        {
            // Reinterprets the managed viewport structs in place as native D3D11_VIEWPORT values
            // without copying, so the two types must share one layout; Length then counts native
            // viewports.
            ReadOnlySpan<D3D11_VIEWPORT> nativeViewports = viewports.Cast<D3D11Viewport, D3D11_VIEWPORT>();

            using SelfHandle self = AcquireSelfHandle();
            fixed (D3D11_VIEWPORT* pNativeViewports = &nativeViewports.GetPinnableReference())
            {
                // An empty span pins to a null pointer and passes a count of 0.
                self.pD3D11DeviceContext->RSSetViewports((uint)nativeViewports.Length, pNativeViewports);
            }
        }

        public void OMSetRenderTargets(ReadOnlySpan<ID3D11RenderTargetView> renderTargetViews, ID3D11DepthStencilView depthStencilView)
        {
            int numRTVs = renderTargetViews.Length;
            // Padded to one element so element 0 has an address even when no render targets are
            // given; the native count stays numRTVs.
            int nativeNumRTVs = Math.Max(1, numRTVs);

            using ComPtrArray<TerraFX.Interop.DirectX.ID3D11RenderTargetView> nativeRTVs = new(nativeNumRTVs);
            GetNativePointers(renderTargetViews, nativeRTVs);

            using ComPtr<TerraFX.Interop.DirectX.ID3D11DepthStencilView> pDepthStencilView = default;
            // The depth-stencil view is resolved like any single wrapper argument and passed
            // alongside the render target array.
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11DepthStencilView>(depthStencilView, pDepthStencilView.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            self.pD3D11DeviceContext->OMSetRenderTargets((uint)numRTVs, (TerraFX.Interop.DirectX.ID3D11RenderTargetView**)nativeRTVs.GetAddressOfElement(0), pDepthStencilView);
        }

        public void OMSetBlendState(ID3D11BlendState blendState, ReadOnlySpan<float> blendFactor, uint sampleMask)
        {
            // The blend factor is optional: empty pins to a null pointer below, and otherwise it
            // must hold exactly four floats.
            if (!blendFactor.IsEmpty && blendFactor.Length != 4) throw new ArgumentException("blendFactor must be empty or have a Length of 4", nameof(blendFactor));

            using ComPtr<TerraFX.Interop.DirectX.ID3D11BlendState> pBlendState = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11BlendState>(blendState, pBlendState.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            fixed (float* pBlendFactor = &blendFactor.GetPinnableReference())
            {
                // sampleMask is passed through unchanged as the native coverage mask.
                self.pD3D11DeviceContext->OMSetBlendState(pBlendState, pBlendFactor, sampleMask);
            }
        }

        public void OMSetDepthStencilState(ID3D11DepthStencilState depthStencilState, uint stencilRef)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11DepthStencilState> pDepthStencilState = default;
            // Resolves the depth-stencil state, then binds it together with the stencil reference
            // value.
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11DepthStencilState>(depthStencilState, pDepthStencilState.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            self.pD3D11DeviceContext->OMSetDepthStencilState(pDepthStencilState, stencilRef);
        }

        public void Draw(int vertexCount, int startVertexLocation)
        {
            using SelfHandle self = AcquireSelfHandle();
            // Both counts are cast to uint for the native draw call.
            self.pD3D11DeviceContext->Draw((uint)vertexCount, (uint)startVertexLocation);
        }

        public void Dispatch(int threadGroupCountX, int threadGroupCountY, int threadGroupCountZ)
        {
            using SelfHandle self = AcquireSelfHandle();
            // The three thread-group counts are cast to uint and passed in X, Y, Z order.
            self.pD3D11DeviceContext->Dispatch((uint)threadGroupCountX, (uint)threadGroupCountY, (uint)threadGroupCountZ);
        }

        public void ClearRenderTargetView(ID3D11RenderTargetView renderTargetView, ReadOnlySpan<float> color)
        {
            // Unlike OMSetBlendState, an empty span is rejected here: the clear color must always
            // have exactly four components.
            if (color.Length != 4) throw new ArgumentException("color.Length must be 4", nameof(color));

            using ComPtr<TerraFX.Interop.DirectX.ID3D11RenderTargetView> pRenderTargetView = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11RenderTargetView>(renderTargetView, pRenderTargetView.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            fixed (float* pColor = &color.GetPinnableReference())
            {
                self.pD3D11DeviceContext->ClearRenderTargetView(pRenderTargetView, pColor);
            }
        }

        public void ClearDepthStencilView(ID3D11DepthStencilView depthStencilView, D3D11ClearFlags clearFlags, float depth, byte stencil)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11DepthStencilView> pDepthStencilView = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11DepthStencilView>(depthStencilView, pDepthStencilView.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            // The managed clear flags are cast to their uint bit value, with depth and stencil
            // passed unchanged.
            self.pD3D11DeviceContext->ClearDepthStencilView(pDepthStencilView, (uint)clearFlags, depth, stencil);
        }

        /// <summary>
        /// Maps a subresource and returns its memory as an extent whose length is computed from the
        /// resource's description, together with the row and depth pitches the driver reports.
        /// </summary>
        public D3D11MappedSubresourceExtent Map(
            ID3D11Resource resource,
            int subresource,
            D3D11Map mapType,
            D3D11MapFlags mapFlags)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(resource, pResource.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            D3D11_MAPPED_SUBRESOURCE mappedDesc;
            // If Map itself fails this throws, and nothing has been mapped, so no Unmap is needed
            // on this path.
            self.pD3D11DeviceContext->Map(pResource, (uint)subresource, (D3D11_MAP)mapType, (uint)mapFlags, &mappedDesc).ThrowOnError();

            // The driver's row pitch is the stride between rows in the mapped memory and is used
            // below to size the extent.
            int rowPitch = (int)mappedDesc.RowPitch;
            ExtentPtr<byte> extent;
            // Anything thrown while sizing or building the extent reaches the catch, so the
            // subresource is never left mapped after a failed call.
            try
            {
                long dataSize = GetMappedDataSize(resource, subresource, rowPitch);
                // The checked conversion throws OverflowException when the size does not fit in
                // nint, which the catch below turns into an Unmap before rethrowing.
                extent = new ExtentPtr<byte>((byte*)mappedDesc.pData, checked((nint)dataSize));
            }
            catch
            {
                self.pD3D11DeviceContext->Unmap(pResource, (uint)subresource);
                // Rethrows the original exception once the subresource has been unmapped.
                throw;
            }
            // On success the subresource stays mapped; the caller must call Unmap with the same
            // resource and subresource.
            return new(extent, rowPitch, (int)mappedDesc.DepthPitch);
        }

        /// <summary>
        /// Computes how many bytes of the mapped subresource may be read, from the buffer width or
        /// the 2-D texture's rows times the row pitch; it throws for every other resource kind.
        /// </summary>
        private static long GetMappedDataSize(ID3D11Resource resource, int subresource, int rowPitch)
        {
            using ID3D11Buffer? buffer = resource.TryCreateRef<ID3D11Buffer>();
            // TryCreateRef gives null when the resource is not a buffer, and the using releases
            // the reference when it is.
            if (buffer is not null)
            {
                // A buffer has a single subresource covering its whole ByteWidth, so the row pitch
                // is not used.
                return buffer.Description.ByteWidth;
            }

            using ID3D11Texture2D? texture2d = resource.TryCreateRef<ID3D11Texture2D>();
            if (texture2d is not null)
            {
                D3D11Texture2DDesc desc = texture2d.Description;
                // Subresource indices run through every mip level of one array slice before the
                // next, so the remainder is the mip level; e.g. 4 mips and subresource 6 give mip
                // 2 of slice 1. Max(1, …) avoids dividing by zero when MipLevels is 0.
                int mipLevel = subresource % Math.Max(1, desc.MipLevels);
                // Each mip level halves the height, with at least one row kept; e.g. height 100 at
                // mip 2 gives 25 rows, and height 3 at mip 3 gives 0, raised to 1.
                int rows = Math.Max(1, desc.Height >> mipLevel);
                if (IsBlockCompressed(desc.Format))
                {
                    // The row pitch of a block-compressed format covers one row of 4x4 blocks.
                    rows = (rows + 3) / 4;
                }
                // Continuing the example, a block-compressed 25-row mip has (25 + 3) / 4 = 7 block
                // rows, so the size is 7 × rowPitch; the long product avoids int overflow.
                return (long)rows * rowPitch;
            }

            // Other resource kinds, such as 1-D and 3-D textures, have no size rule here, so Map
            // unmaps the subresource and throws for them.
            throw new NotSupportedException("only buffers and 2-D textures can be mapped with a bounded extent");
        }

        private static bool IsBlockCompressed(DxgiFormat format)
        {
            // The DxgiFormat value is cast to the native enumeration so it can be compared against
            // native format constants.
            DXGI_FORMAT f = (DXGI_FORMAT)format;
            // The block-compressed formats fill two contiguous runs of DXGI_FORMAT, BC1–BC5 and
            // BC6H–BC7; the values between BC5_SNORM and BC6H_TYPELESS are uncompressed formats
            // and fall outside both ranges.
            return (f >= DXGI_FORMAT.DXGI_FORMAT_BC1_TYPELESS && f <= DXGI_FORMAT.DXGI_FORMAT_BC5_SNORM)
                || (f >= DXGI_FORMAT.DXGI_FORMAT_BC6H_TYPELESS && f <= DXGI_FORMAT.DXGI_FORMAT_BC7_UNORM_SRGB);
        }

        public void Unmap(ID3D11Resource resource, int subresource)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(resource, pResource.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            // Ends a mapping made by Map; the resource and subresource should match the earlier
            // Map call.
            self.pD3D11DeviceContext->Unmap(pResource, (uint)subresource);
        }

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
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pDestinationResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(destinationResource, pDestinationResource.GetAddressOf()).ThrowOnError();

            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pSourceResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(sourceResource, pSourceResource.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            // Unsafe.AsRef drops the readonly-ness of the in parameter so the Nullable's value can
            // be pinned; when sourceBox is null the reference is null, the pinned pointer is null,
            // and the native call copies the whole source subresource.
            fixed (D3D11Box* pSourceBox = &Unsafe.AsRef(in sourceBox).DangerousGetValueOrNullReference())
            {
                self.pD3D11DeviceContext->CopySubresourceRegion(
                    pDestinationResource,
                    (uint)destinationSubresource,
                    (uint)destinationX,
                    (uint)destinationY,
                    (uint)destinationZ,
                    pSourceResource,
                    (uint)sourceSubresource,
                    (D3D11_BOX*)pSourceBox);
            }
        }

        public void UpdateSubresource(
            ID3D11Resource destinationResource,
            int destinationSubresource,
            in D3D11Box? destinationBox,
            IntPtr sourceData,
            int sourceRowPitch,
            int sourceDepthPitch)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(destinationResource, pResource.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            // Same pinning as CopySubresourceRegion: a null destinationBox becomes a null native
            // pointer, which targets the whole destination subresource.
            fixed (D3D11Box* pDestinationBox = &Unsafe.AsRef(in destinationBox).DangerousGetValueOrNullReference())
            {
                self.pD3D11DeviceContext->UpdateSubresource(
                    pResource,
                    (uint)destinationSubresource,
                    (D3D11_BOX*)pDestinationBox,
                    (void*)sourceData,
                    (uint)sourceRowPitch,
                    (uint)sourceDepthPitch);
            }
        }

        public void ResolveSubresource(
            ID3D11Resource destinationResource,
            int destinationSubresource,
            ID3D11Resource sourceResource,
            int sourceSubresource,
            DxgiFormat format)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pDestinationResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(destinationResource, pDestinationResource.GetAddressOf()).ThrowOnError();

            using ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pSourceResource = default;
            ComObject.GetIUnknown<TerraFX.Interop.DirectX.ID3D11Resource>(sourceResource, pSourceResource.GetAddressOf()).ThrowOnError();

            using SelfHandle self = AcquireSelfHandle();
            // Copies the multisampled source into the destination using the given format, cast
            // straight to the native enum.
            self.pD3D11DeviceContext->ResolveSubresource(
                pDestinationResource,
                (uint)destinationSubresource,
                pSourceResource,
                (uint)sourceSubresource,
                (DXGI_FORMAT)format);
        }

        /// <summary>
        /// Resolves each wrapper into the matching element of the native array, in span order; with
        /// the one-element padding used for empty spans, no element is written at all.
        /// </summary>
        private static unsafe void GetNativePointers<TWrapper, TNative>(
            ReadOnlySpan<TWrapper> wrappers,
            ComPtrArray<TNative> nativePointers)
            where TWrapper : class
            where TNative : unmanaged, IUnknown.Interface
        {
            for (int i = 0; i < wrappers.Length; ++i)
            {
                // A failed conversion throws and stops the loop before any native binding call is
                // made.
                ComObject.GetIUnknown<TNative>(wrappers[i], nativePointers.GetAddressOfElement(i)).ThrowOnError();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        internal static unsafe D3D11DeviceContext Create(
            TerraFX.Interop.DirectX.ID3D11DeviceContext* pObject)
        {
            // Wraps the given native pointer directly, with no interface query.
            return new D3D11DeviceContext(pObject);
        }

        internal static unsafe D3D11DeviceContext? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext> pObject = default;
            // Queries for the device-context interface and returns null instead of throwing when
            // the object does not support it; pObject's reference is released at method exit,
            // after Create has run.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11DeviceContext>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef? innerRef,
            TerraFX.Interop.DirectX.ID3D11DeviceContext* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            // Builds a proxy over the native pointer, keeping the optional inner reference and the
            // proxy options.
            return new D3D11DeviceContextProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef? innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext> pObject = default;
            // Same query-then-wrap pattern as TryCreate, but produces a proxy; an unsupported
            // interface gives null.
            return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11DeviceContext>(), (void**)pObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }

        void ID3D11DeviceContext.CopySubresourceRegion(ID3D11Resource destinationResource, int destinationSubresource, int destinationX, int destinationY, int destinationZ, ID3D11Resource sourceResource, int sourceSubresource, in D3D11Box? sourceBox)
        {
            // The explicit interface member forwards to the public method, passing the box on by
            // reference.
            CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
        }

        void ID3D11DeviceContext.UpdateSubresource(ID3D11Resource destinationResource, int destinationSubresource, in D3D11Box? destinationBox, IntPtr sourceData, int sourceRowPitch, int sourceDepthPitch)
        {
            // Forwards to the public UpdateSubresource, passing the nullable box through by
            // reference as well.
            UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
        }

        /// <summary>
        /// A ref struct, so it can live only on the stack within a method's using scope; it ties
        /// the borrowed native pointer's use to the wrapper staying alive.
        /// </summary>
        protected readonly ref struct SelfHandle : IDisposable
        {
            private readonly D3D11DeviceContext self;

            /// <summary>
            /// Reads the native pointer without adding a reference, so it is valid only while the
            /// wrapper itself is alive and undisposed.
            /// </summary>
            public unsafe TerraFX.Interop.DirectX.ID3D11DeviceContext* pD3D11DeviceContext
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (TerraFX.Interop.DirectX.ID3D11DeviceContext*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D3D11DeviceContext self) : this()
            {
                // Runs on every handle acquisition, before the native pointer is ever read.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the end of the using scope, so the garbage
                // collector cannot treat it as unreachable while its borrowed native pointer is
                // still in use.
                GC.KeepAlive(self);
            }
        }
    }
}
