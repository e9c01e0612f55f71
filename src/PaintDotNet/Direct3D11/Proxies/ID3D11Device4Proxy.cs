/*
 * Wraps a Direct3D 11 device reference in a proxy that implements ID3D11Device4 by forwarding each
 * member to the wrapped InnerRef. Each forwarding member first calls VerifyNotDisposed on the
 * proxy. It then makes one call on the inner reference and returns that result as is, with no
 * caching, wrapping or state of its own. Members from the base device interface are reached
 * through a cast to ID3D11Device. The ID3D11Device4-level members call InnerRef directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Windows;

namespace PaintDotNet.Direct3D11.Proxies;

#pragma warning disable IDE0060
/// <summary>
/// Sealed and declares no fields; InnerRef and VerifyNotDisposed are not declared here, so they
/// come through the ObjectRefProxy&lt;ID3D11Device4&gt; base.
/// </summary>
internal sealed class ID3D11Device4Proxy
    : ObjectRefProxy<ID3D11Device4>,
      ID3D11Device4
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Device4Proxy(ID3D11Device4 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // C# runs the base constructor before this line, so the check is on the wrapped reference
        // itself after the base has taken it, not on the proxy.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint RegisterDeviceRemovedEvent(SafeHandle handle)
    {
        // Every member below follows this order: check the proxy first, then forward; the cookie
        // from the inner device is returned unchanged and the proxy keeps no record of it.
        VerifyNotDisposed();
        var result = InnerRef.RegisterDeviceRemovedEvent(handle);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UnregisterDeviceRemovedEvent(uint cookie)
    {
        // The cookie is forwarded as given; nothing here compares it with values returned by
        // earlier RegisterDeviceRemovedEvent calls.
        VerifyNotDisposed();
        InnerRef.UnregisterDeviceRemovedEvent(cookie);
    }

    public ID3D11DeviceContext1 ImmediateContext1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The context comes straight from the inner device and is not wrapped in a further
            // proxy here, so callers get the inner device's object.
            var result = InnerRef.ImmediateContext1;
            return result;
        }
    }

    public D3D11CreateDeviceFlag CreationFlags
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The cast to ID3D11Device selects that interface's member; the same cast is used for
            // each base-device member from here down.
            var result = ((ID3D11Device)InnerRef).CreationFlags;
            return result;
        }
    }

    public PaintDotNet.Direct3D.D3DFeatureLevel FeatureLevel
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var result = ((ID3D11Device)InnerRef).FeatureLevel;
            return result;
        }
    }

    public ID3D11DeviceContext ImmediateContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Unlike ImmediateContext1 above, this goes through the ID3D11Device cast, and the
            // result is likewise returned without wrapping.
            var result = ((ID3D11Device)InnerRef).ImmediateContext;
            return result;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CheckFeatureSupport(D3D11Feature feature, Span<byte> data)
    {
        // The span is forwarded as the same span; no check of its length against the chosen
        // feature is made here.
        VerifyNotDisposed();
        ((ID3D11Device)InnerRef).CheckFeatureSupport(feature, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public D3D11FormatSupport CheckFormatSupport(DxgiFormat dxgiFormat)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CheckFormatSupport(dxgiFormat);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CheckMultisampleQualityLevels(DxgiFormat format, int sampleCount)
    {
        VerifyNotDisposed();
        // format and sampleCount are passed through unchecked, so any range limits on sampleCount
        // are left to the inner device.
        var result = ((ID3D11Device)InnerRef).CheckMultisampleQualityLevels(format, sampleCount);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11BlendState CreateBlendState(in D3D11BlendDesc desc)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateBlendState(in desc);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Buffer CreateBuffer(in D3D11BufferDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData)
    {
        VerifyNotDisposed();
        // initialData may be an empty span; it is forwarded without inspection, as are the spans
        // given to the texture creators below.
        var result = ((ID3D11Device)InnerRef).CreateBuffer(in desc, initialData);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11ComputeShader CreateComputeShader(ReadOnlySpan<byte> shaderBytecode)
    {
        VerifyNotDisposed();
        // The bytecode span is handed on unread; the other shader creators below follow the same
        // pattern.
        var result = ((ID3D11Device)InnerRef).CreateComputeShader(shaderBytecode);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DepthStencilState CreateDepthStencilState(in D3D11DepthStencilDesc desc)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateDepthStencilState(in desc);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DepthStencilView CreateDepthStencilView(ID3D11Resource resource)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateDepthStencilView(resource);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11InputLayout CreateInputLayout(ReadOnlySpan<D3D11InputElementDesc> inputElements, ReadOnlySpan<byte> shaderBytecodeWithInputSignature)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateInputLayout(inputElements, shaderBytecodeWithInputSignature);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11PixelShader CreatePixelShader(ReadOnlySpan<byte> shaderBytecode)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreatePixelShader(shaderBytecode);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11RasterizerState CreateRasterizerState(in D3D11RasterizerDesc desc)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateRasterizerState(in desc);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11RenderTargetView CreateRenderTargetView(ID3D11Resource resource)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateRenderTargetView(resource);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11SamplerState CreateSamplerState(in D3D11SamplerDesc desc)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateSamplerState(in desc);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11ShaderResourceView CreateShaderResourceView(ID3D11Resource resource)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateShaderResourceView(resource);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Texture1D CreateTexture1D(in D3D11Texture1DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateTexture1D(in desc, initialData);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Texture2D CreateTexture2D(in D3D11Texture2DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateTexture2D(in desc, initialData);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Texture3D CreateTexture3D(in D3D11Texture3DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateTexture3D(in desc, initialData);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11UnorderedAccessView CreateUnorderedAccessView(ID3D11Resource resource, in D3D11UnorderedAccessViewDesc? desc)
    {
        VerifyNotDisposed();
        // desc is a nullable struct passed by in reference, so a null description reaches the
        // inner device unchanged.
        var result = ((ID3D11Device)InnerRef).CreateUnorderedAccessView(resource, in desc);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11VertexShader CreateVertexShader(ReadOnlySpan<byte> shaderBytecode)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateVertexShader(shaderBytecode);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiError GetDeviceRemovedReason()
    {
        VerifyNotDisposed();
        // The dispose check runs here too, so the reason can be read only while the proxy is not
        // disposed.
        var result = ((ID3D11Device)InnerRef).GetDeviceRemovedReason();
        return result;
    }

    /// <summary>
    /// Obsolete with the error flag set, so any source that calls this member fails to build; the
    /// body only forwards to the inner reference through an IInternalImpl cast.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
#pragma warning restore IDE0060
