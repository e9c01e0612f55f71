/*
 * Lays out a Direct3D 11 unordered access view description to match
 * D3D11_UNORDERED_ACCESS_VIEW_DESC: the format at byte 0, the view dimension at byte 4, and from
 * byte 8 a union of per-dimension descriptions. The properties read and write the fields with no
 * check that the union member used agrees with ViewDimension.
 */
using PaintDotNet.Dxgi;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct3D11;

[StructLayout(LayoutKind.Explicit)]
internal struct D3D11UnorderedAccessViewDesc
{
    [FieldOffset(0)]
    private DxgiFormat format;

    [FieldOffset(4)]
    private D3D11UavDimension viewDimension;

    /// <summary>
    /// The six members from here on share offset 8, so writing one overwrites the bytes read back
    /// through the others; only the member named by ViewDimension holds meaningful data.
    /// </summary>
    [FieldOffset(8)]
    private D3D11BufferUav buffer;

    [FieldOffset(8)]
    private D3D11Texture1DUav texture1D;

    [FieldOffset(8)]
    private D3D11Texture1DArrayUav texture1DArray;

    [FieldOffset(8)]
    private D3D11Texture2DUav texture2D;

    [FieldOffset(8)]
    private D3D11Texture2DArrayUav texture2DArray;

    [FieldOffset(8)]
    private D3D11Texture3DUav texture3D;

    public DxgiFormat Format { readonly get => format; set => format = value; }

    public D3D11UavDimension ViewDimension { readonly get => viewDimension; set => viewDimension = value; }

    public D3D11BufferUav Buffer { readonly get => buffer; set => buffer = value; }

    public D3D11Texture1DUav Texture1D { readonly get => texture1D; set => texture1D = value; }

    public D3D11Texture1DArrayUav Texture1DArray { readonly get => texture1DArray; set => texture1DArray = value; }

    public D3D11Texture2DUav Texture2D { readonly get => texture2D; set => texture2D = value; }

    public D3D11Texture2DArrayUav Texture2DArray { readonly get => texture2DArray; set => texture2DArray = value; }

    public D3D11Texture3DUav Texture3D { readonly get => texture3D; set => texture3D = value; }
}
