/*
 * Mutable value type describing depth and stencil test settings, with separate stencil operation
 * sets for front-facing and back-facing geometry. The flags are stored as Win32 BOOL and exposed
 * as bool through BOOL's implicit conversions.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

internal struct D3D11DepthStencilDesc
{
    /// <summary>
    /// BOOL is a 4-byte integer type, unlike the 1-byte managed bool, so the field width differs
    /// from what the public property type suggests.
    /// </summary>
    private BOOL depthEnable;
    private D3D11DepthWriteMask depthWriteMask;
    private D3D11ComparisonFunc depthFunc;
    private BOOL stencilEnable;
    /// <summary>
    /// Byte-sized masks cover 8 stencil bits for reads and for writes.
    /// </summary>
    private byte stencilReadMask;
    private byte stencilWriteMask;
    /// <summary>
    /// Front and back faces each carry their own fail, depth-fail and pass operations and
    /// comparison.
    /// </summary>
    private D3D11DepthStencilOpDesc frontFace;
    private D3D11DepthStencilOpDesc backFace;

    public bool DepthEnable { readonly get => depthEnable; set => depthEnable = value; }

    public D3D11DepthWriteMask DepthWriteMask { readonly get => depthWriteMask; set => depthWriteMask = value; }

    public D3D11ComparisonFunc DepthFunc { readonly get => depthFunc; set => depthFunc = value; }

    public bool StencilEnable { readonly get => stencilEnable; set => stencilEnable = value; }

    public byte StencilReadMask { readonly get => stencilReadMask; set => stencilReadMask = value; }

    public byte StencilWriteMask { readonly get => stencilWriteMask; set => stencilWriteMask = value; }

    public D3D11DepthStencilOpDesc FrontFace { readonly get => frontFace; set => frontFace = value; }

    public D3D11DepthStencilOpDesc BackFace { readonly get => backFace; set => backFace = value; }
}
