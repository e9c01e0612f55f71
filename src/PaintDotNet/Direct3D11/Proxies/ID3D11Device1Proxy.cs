/*
 * Wraps an ID3D11Device1 so that every member first runs the proxy's disposal check and then
 * passes the call, arguments untouched, to InnerRef, returning the wrapped object's result as is.
 * The factory builds these proxies from a generic object reference by casting it, and the
 * constructor checks the wrapped device for disposal. The class declares no fields, so calls share
 * no state beyond the base proxy. The explicit ID3D11Device members at the end send calls made
 * through that interface type to the same public methods, so both paths run one check.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;
internal sealed class ID3D11Device1ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // A direct cast, so an object that is not an ID3D11Device1 throws InvalidCastException
        // here rather than producing a proxy.
        return new ID3D11Device1Proxy((ID3D11Device1)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11Device1Proxy
    : ObjectRefProxy<ID3D11Device1>, ID3D11Device1
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Device1Proxy(ID3D11Device1 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs after the base constructor, on the argument rather than the proxy, so a device that
        // is already disposed is caught at construction instead of on first use.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    /// <summary>
    /// Hands back whatever the wrapped device returns; this proxy puts no wrapper of its own around
    /// the context.
    /// </summary>
    public ID3D11DeviceContext1 ImmediateContext1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The check comes before InnerRef is touched; every member below follows the same
            // check-then-forward order.
            VerifyNotDisposed();

            return InnerRef.ImmediateContext1;
        }
    }

    public D3D11CreateDeviceFlag CreationFlags
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.CreationFlags;
        }
    }

    public PaintDotNet.Direct3D.D3DFeatureLevel FeatureLevel
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.FeatureLevel;
        }
    }

    public ID3D11DeviceContext ImmediateContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.ImmediateContext;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CheckFeatureSupport(D3D11Feature feature, Span<byte> data)
    {
        VerifyNotDisposed();

        // The span is passed through unchanged for the wrapped device to fill; the proxy checks
        // nothing about its length against the requested feature.
        InnerRef.CheckFeatureSupport(feature, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public D3D11FormatSupport CheckFormatSupport(PaintDotNet.Dxgi.DxgiFormat dxgiFormat)
    {
        VerifyNotDisposed();

        return InnerRef.CheckFormatSupport(dxgiFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CheckMultisampleQualityLevels(PaintDotNet.Dxgi.DxgiFormat format, int sampleCount)
    {
        // sampleCount goes through without a range check, so any validation and the meaning of the
        // returned count are left to the wrapped device.
        VerifyNotDisposed();

        return InnerRef.CheckMultisampleQualityLevels(format, sampleCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11BlendState CreateBlendState(in D3D11BlendDesc desc)
    {
        VerifyNotDisposed();

        // desc is taken and passed on with in, so the descriptor struct travels by readonly
        // reference and is not copied by the proxy.
        return InnerRef.CreateBlendState(in desc);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Buffer CreateBuffer(
        in D3D11BufferDesc desc,
        ReadOnlySpan<D3D11SubresourceData> initialData)
    {
        VerifyNotDisposed();

        // initialData may be empty; the proxy forwards the span as is and leaves the handling of
        // an empty span to the wrapped device.
        return InnerRef.CreateBuffer(in desc, initialData);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11ComputeShader CreateComputeShader(ReadOnlySpan<byte> shaderBytecode)
    {
        VerifyNotDisposed();

        return InnerRef.CreateComputeShader(shaderBytecode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DepthStencilState CreateDepthStencilState(in D3D11DepthStencilDesc desc)
    {
        VerifyNotDisposed();

        return InnerRef.CreateDepthStencilState(in desc);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DepthStencilView CreateDepthStencilView(ID3D11Resource resource)
    {
        VerifyNotDisposed();

        return InnerRef.CreateDepthStencilView(resource);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11InputLayout CreateInputLayout(
        ReadOnlySpan<D3D11InputElementDesc> inputElements,
        ReadOnlySpan<byte> shaderBytecodeWithInputSignature)
    {
        VerifyNotDisposed();

        // Both spans go through unchanged, and the proxy does not check that the element list
        // matches the input signature in the bytecode.
        return InnerRef.CreateInputLayout(inputElements, shaderBytecodeWithInputSignature);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11PixelShader CreatePixelShader(ReadOnlySpan<byte> shaderBytecode)
    {
        VerifyNotDisposed();

        return InnerRef.CreatePixelShader(shaderBytecode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11RasterizerState CreateRasterizerState(in D3D11RasterizerDesc desc)
    {
        VerifyNotDisposed();

        return InnerRef.CreateRasterizerState(in desc);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11RenderTargetView CreateRenderTargetView(
        ID3D11Resource resource)
    {
        VerifyNotDisposed();

        return InnerRef.CreateRenderTargetView(resource);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11SamplerState CreateSamplerState(in D3D11SamplerDesc desc)
    {
        VerifyNotDisposed();

        return InnerRef.CreateSamplerState(in desc);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11ShaderResourceView CreateShaderResourceView(
        ID3D11Resource resource)
    {
        VerifyNotDisposed();

        return InnerRef.CreateShaderResourceView(resource);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Texture1D CreateTexture1D(
        in D3D11Texture1DDesc desc,
        ReadOnlySpan<D3D11SubresourceData> initialData)
    {
        VerifyNotDisposed();

        return InnerRef.CreateTexture1D(in desc, initialData);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Texture2D CreateTexture2D(
        in D3D11Texture2DDesc desc,
        ReadOnlySpan<D3D11SubresourceData> initialData)
    {
        VerifyNotDisposed();

        return InnerRef.CreateTexture2D(in desc, initialData);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Texture3D CreateTexture3D(
        in D3D11Texture3DDesc desc,
        ReadOnlySpan<D3D11SubresourceData> initialData)
    {
        VerifyNotDisposed();

        return InnerRef.CreateTexture3D(in desc, initialData);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11UnorderedAccessView CreateUnorderedAccessView(
        ID3D11Resource resource,
        in D3D11UnorderedAccessViewDesc? desc)
    {
        VerifyNotDisposed();

        // A null desc is forwarded as null rather than replaced, so picking a default view
        // description is up to the wrapped device.
        return InnerRef.CreateUnorderedAccessView(resource, in desc);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11VertexShader CreateVertexShader(ReadOnlySpan<byte> shaderBytecode)
    {
        VerifyNotDisposed();

        return InnerRef.CreateVertexShader(shaderBytecode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PaintDotNet.Dxgi.DxgiError GetDeviceRemovedReason()
    {
        VerifyNotDisposed();

        // Passes through the same disposal check, so the removal reason is only read while this
        // proxy is alive.
        return InnerRef.GetDeviceRemovedReason();
    }

    /// <summary>
    /// Marked obsolete as an error, so code that names this member does not compile; a call through
    /// the interface still runs the check and forwards after casting InnerRef to IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// Calls made through the ID3D11Device interface type land in these explicit members, which
    /// route to the public methods so the disposal check and forwarding live in one place.
    /// </summary>
    ID3D11Buffer ID3D11Device.CreateBuffer(in D3D11BufferDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData) => CreateBuffer(in desc, initialData);
    ID3D11Texture1D ID3D11Device.CreateTexture1D(in D3D11Texture1DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData) => CreateTexture1D(in desc, initialData);
    ID3D11Texture2D ID3D11Device.CreateTexture2D(in D3D11Texture2DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData) => CreateTexture2D(in desc, initialData);
    ID3D11Texture3D ID3D11Device.CreateTexture3D(in D3D11Texture3DDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData) => CreateTexture3D(in desc, initialData);
    ID3D11UnorderedAccessView ID3D11Device.CreateUnorderedAccessView(ID3D11Resource resource, in D3D11UnorderedAccessViewDesc? desc) => CreateUnorderedAccessView(resource, in desc);
    ID3D11BlendState ID3D11Device.CreateBlendState(in D3D11BlendDesc desc) => CreateBlendState(in desc);
    ID3D11DepthStencilState ID3D11Device.CreateDepthStencilState(in D3D11DepthStencilDesc desc) => CreateDepthStencilState(in desc);
    ID3D11RasterizerState ID3D11Device.CreateRasterizerState(in D3D11RasterizerDesc desc) => CreateRasterizerState(in desc);
    ID3D11SamplerState ID3D11Device.CreateSamplerState(in D3D11SamplerDesc desc) => CreateSamplerState(in desc);
}
