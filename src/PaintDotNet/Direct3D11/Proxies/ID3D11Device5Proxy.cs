/*
 * Wraps a Direct3D 11 version-5 device so that callers reach it only through a liveness gate. Each
 * member first calls VerifyNotDisposed on the wrapper and then passes its arguments to the wrapped
 * device untouched, returning whatever the device returns. The constructor is the one place that
 * checks the wrapped object instead of the wrapper. No state is kept here beyond what the base
 * class holds, so the wrapper adds no caching and no validation. Device-removed notification is a
 * pair of calls tied by the cookie one returns and the other consumes.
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
/// Same forwarding pattern as the Device4 wrapper. Here InnerRef is ID3D11Device5, so even the
/// Device4 members need an explicit cast up to the interface that declares them.
/// </summary>
internal sealed class ID3D11Device5Proxy
    : ObjectRefProxy<ID3D11Device5>,
      ID3D11Device5
{
    /// <summary>
    /// Construction needs a device that is still live. A released one makes
    /// objectRef.VerifyNotDisposed fail before the proxy can be handed out.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Device5Proxy(ID3D11Device5 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object itself, so that a proxy is never created around an object that
        // is already released.
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// The returned cookie must later be passed to UnregisterDeviceRemovedEvent to remove this
    /// registration.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint RegisterDeviceRemovedEvent(SafeHandle handle)
    {
        // This check is made before the forward, so a call on a released proxy fails at the
        // wrapper and never reaches the device.
        VerifyNotDisposed();
        // RegisterDeviceRemovedEvent is declared on ID3D11Device4, not on ID3D11Device5, which is
        // why InnerRef is cast up to reach it.
        var result = InnerRef.RegisterDeviceRemovedEvent(handle);
        return result;
    }

    /// <summary>
    /// Takes the cookie from an earlier RegisterDeviceRemovedEvent. The wrapper does not track
    /// cookies, so a wrong or repeated cookie goes to the device unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UnregisterDeviceRemovedEvent(uint cookie)
    {
        VerifyNotDisposed();
        // No cast is used here, so this binds through InnerRef's own static type.
        InnerRef.UnregisterDeviceRemovedEvent(cookie);
    }

    /// <summary>
    /// The getter returns the device's context object directly and does not wrap it in a proxy of
    /// its own.
    /// </summary>
    public ID3D11DeviceContext1 ImmediateContext1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // ImmediateContext1 is declared on ID3D11Device1, so InnerRef is cast up to that
            // interface.
            var result = InnerRef.ImmediateContext1;
            return result;
        }
    }

    /// <summary>
    /// The flags are whatever the inner device reports. The wrapper neither stores nor adjusts
    /// them.
    /// </summary>
    public D3D11CreateDeviceFlag CreationFlags
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The cast is a plain upcast to a base interface, so it cannot fail at run time. It
            // only chooses which interface member the call binds to, keeping the call on the inner
            // object instead of this proxy.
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

    /// <summary>
    /// As with ImmediateContext1, the context comes back unwrapped. It is not tied to this proxy's
    /// liveness, so it stays usable after the proxy is released.
    /// </summary>
    public ID3D11DeviceContext ImmediateContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var result = ((ID3D11Device)InnerRef).ImmediateContext;
            return result;
        }
    }

    /// <summary>
    /// The span is forwarded without validation, so its size must fit the requested feature.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CheckFeatureSupport(D3D11Feature feature, Span<byte> data)
    {
        // The check runs before the span is touched, so a released proxy never writes into the
        // caller's buffer.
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

    /// <summary>
    /// The count comes straight from the inner device. Checking sampleCount or the format is left
    /// to the device.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CheckMultisampleQualityLevels(DxgiFormat format, int sampleCount)
    {
        VerifyNotDisposed();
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

    /// <summary>
    /// initialData may be empty. The wrapper passes the span through as is and does not compare its
    /// length with the buffer description.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11Buffer CreateBuffer(in D3D11BufferDesc desc, ReadOnlySpan<D3D11SubresourceData> initialData)
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).CreateBuffer(in desc, initialData);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11ComputeShader CreateComputeShader(ReadOnlySpan<byte> shaderBytecode)
    {
        VerifyNotDisposed();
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

    /// <summary>
    /// Both spans go through unchanged, so matching the element descriptions against the bytecode's
    /// input signature is up to the device.
    /// </summary>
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

    /// <summary>
    /// The description is passed by reference with in, so the struct is not copied at this layer.
    /// The same holds for every Create method here that takes an in description.
    /// </summary>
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

    /// <summary>
    /// The description is nullable and passed by reference. A null value reaches the device as
    /// null, and the wrapper supplies no default description in its place.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11UnorderedAccessView CreateUnorderedAccessView(ID3D11Resource resource, in D3D11UnorderedAccessViewDesc? desc)
    {
        VerifyNotDisposed();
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

    /// <summary>
    /// The reason is returned as a DxgiError value and never thrown, so callers must inspect it
    /// themselves.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiError GetDeviceRemovedReason()
    {
        VerifyNotDisposed();
        var result = ((ID3D11Device)InnerRef).GetDeviceRemovedReason();
        return result;
    }

    /// <summary>
    /// This member is marked obsolete as an error to keep it out of direct use, and it exists only
    /// so the interface is fully implemented.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // The liveness check applies here too, so this forward behaves like every other member of
        // the proxy.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
#pragma warning restore IDE0060
