/*
 * Provides a typed CreateRef() for each Direct3D 11 object-reference interface, so a caller gets
 * back a new reference of the same interface without casting. Each overload passes its own
 * interface type to the Type-taking CreateRef and casts the result back; because the inner call
 * supplies an argument, it binds to that overload rather than recursing into these. When a value's
 * static type matches several overloads, C# picks the most specific one, and that choice decides
 * which Type is requested. AggressiveInlining asks the JIT to fold each wrapper into its caller.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11;

internal static class Direct3D11ObjectRefExtensionsInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11BlendState CreateRef(this ID3D11BlendState objectRef)
    {
        // The cast is a checked reference conversion: if the object returned for
        // typeof(ID3D11BlendState) does not implement that interface, it throws
        // InvalidCastException rather than returning null.
        return (ID3D11BlendState)objectRef.CreateRef((typeof(ID3D11BlendState)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Buffer CreateRef(this ID3D11Buffer objectRef)
    {
        return (ID3D11Buffer)objectRef.CreateRef((typeof(ID3D11Buffer)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11ComputeShader CreateRef(this ID3D11ComputeShader objectRef)
    {
        return (ID3D11ComputeShader)objectRef.CreateRef((typeof(ID3D11ComputeShader)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Debug CreateRef(this ID3D11Debug objectRef)
    {
        return (ID3D11Debug)objectRef.CreateRef((typeof(ID3D11Debug)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11DepthStencilState CreateRef(this ID3D11DepthStencilState objectRef)
    {
        return (ID3D11DepthStencilState)objectRef.CreateRef((typeof(ID3D11DepthStencilState)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11DepthStencilView CreateRef(this ID3D11DepthStencilView objectRef)
    {
        return (ID3D11DepthStencilView)objectRef.CreateRef((typeof(ID3D11DepthStencilView)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Device CreateRef(this ID3D11Device objectRef)
    {
        // ID3D11Device through ID3D11Device5 each get their own overload, so calling CreateRef()
        // on a variable typed ID3D11Device3 requests typeof(ID3D11Device3), not the base device
        // type, and the returned reference keeps the caller's static type.
        return (ID3D11Device)objectRef.CreateRef((typeof(ID3D11Device)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Device1 CreateRef(this ID3D11Device1 objectRef)
    {
        return (ID3D11Device1)objectRef.CreateRef((typeof(ID3D11Device1)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Device2 CreateRef(this ID3D11Device2 objectRef)
    {
        return (ID3D11Device2)objectRef.CreateRef((typeof(ID3D11Device2)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Device3 CreateRef(this ID3D11Device3 objectRef)
    {
        return (ID3D11Device3)objectRef.CreateRef((typeof(ID3D11Device3)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Device4 CreateRef(this ID3D11Device4 objectRef)
    {
        return (ID3D11Device4)objectRef.CreateRef((typeof(ID3D11Device4)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Device5 CreateRef(this ID3D11Device5 objectRef)
    {
        return (ID3D11Device5)objectRef.CreateRef((typeof(ID3D11Device5)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11DeviceChild CreateRef(this ID3D11DeviceChild objectRef)
    {
        // Requests a reference typed only as ID3D11DeviceChild; a value whose static type is a
        // more specific interface listed here binds to that overload instead, unless it is first
        // cast to ID3D11DeviceChild.
        return (ID3D11DeviceChild)objectRef.CreateRef((typeof(ID3D11DeviceChild)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11DeviceContext CreateRef(this ID3D11DeviceContext objectRef)
    {
        // The device context overloads follow the same rule as the device ones: the requested Type
        // is the caller's static interface, from ID3D11DeviceContext up to ID3D11DeviceContext4.
        return (ID3D11DeviceContext)objectRef.CreateRef((typeof(ID3D11DeviceContext)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11DeviceContext1 CreateRef(this ID3D11DeviceContext1 objectRef)
    {
        return (ID3D11DeviceContext1)objectRef.CreateRef((typeof(ID3D11DeviceContext1)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11DeviceContext2 CreateRef(this ID3D11DeviceContext2 objectRef)
    {
        return (ID3D11DeviceContext2)objectRef.CreateRef((typeof(ID3D11DeviceContext2)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11DeviceContext3 CreateRef(this ID3D11DeviceContext3 objectRef)
    {
        return (ID3D11DeviceContext3)objectRef.CreateRef((typeof(ID3D11DeviceContext3)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11DeviceContext4 CreateRef(this ID3D11DeviceContext4 objectRef)
    {
        return (ID3D11DeviceContext4)objectRef.CreateRef((typeof(ID3D11DeviceContext4)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11InputLayout CreateRef(this ID3D11InputLayout objectRef)
    {
        return (ID3D11InputLayout)objectRef.CreateRef((typeof(ID3D11InputLayout)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Multithread CreateRef(this ID3D11Multithread objectRef)
    {
        return (ID3D11Multithread)objectRef.CreateRef((typeof(ID3D11Multithread)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11PixelShader CreateRef(this ID3D11PixelShader objectRef)
    {
        return (ID3D11PixelShader)objectRef.CreateRef((typeof(ID3D11PixelShader)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11RasterizerState CreateRef(this ID3D11RasterizerState objectRef)
    {
        return (ID3D11RasterizerState)objectRef.CreateRef((typeof(ID3D11RasterizerState)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11RenderTargetView CreateRef(this ID3D11RenderTargetView objectRef)
    {
        return (ID3D11RenderTargetView)objectRef.CreateRef((typeof(ID3D11RenderTargetView)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Resource CreateRef(this ID3D11Resource objectRef)
    {
        // ID3D11Resource and the buffer and texture overloads are separate entries; which one runs
        // depends only on the static type at the call site, never on the runtime type of
        // objectRef.
        return (ID3D11Resource)objectRef.CreateRef((typeof(ID3D11Resource)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11SamplerState CreateRef(this ID3D11SamplerState objectRef)
    {
        return (ID3D11SamplerState)objectRef.CreateRef((typeof(ID3D11SamplerState)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11ShaderResourceView CreateRef(this ID3D11ShaderResourceView objectRef)
    {
        return (ID3D11ShaderResourceView)objectRef.CreateRef((typeof(ID3D11ShaderResourceView)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Texture1D CreateRef(this ID3D11Texture1D objectRef)
    {
        return (ID3D11Texture1D)objectRef.CreateRef((typeof(ID3D11Texture1D)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Texture2D CreateRef(this ID3D11Texture2D objectRef)
    {
        return (ID3D11Texture2D)objectRef.CreateRef((typeof(ID3D11Texture2D)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11Texture3D CreateRef(this ID3D11Texture3D objectRef)
    {
        return (ID3D11Texture3D)objectRef.CreateRef((typeof(ID3D11Texture3D)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11UnorderedAccessView CreateRef(this ID3D11UnorderedAccessView objectRef)
    {
        // An instance of the D3D11UnorderedAccessView class implements ID3D11UnorderedAccessView
        // and can be passed here; whatever the Type-taking call returns for it must implement the
        // same interface for the cast to succeed.
        return (ID3D11UnorderedAccessView)objectRef.CreateRef((typeof(ID3D11UnorderedAccessView)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11VertexShader CreateRef(this ID3D11VertexShader objectRef)
    {
        return (ID3D11VertexShader)objectRef.CreateRef((typeof(ID3D11VertexShader)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ID3D11View CreateRef(this ID3D11View objectRef)
    {
        // ID3D11View sits beside the concrete render target, shader resource, depth stencil and
        // unordered access view overloads; only a value typed exactly as ID3D11View, or cast to
        // it, reaches this one.
        return (ID3D11View)objectRef.CreateRef((typeof(ID3D11View)));
    }
}
