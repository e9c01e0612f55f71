/*
 * Managed counterpart of D3D11_BUFFER_DESC, filled by bit-casting the native struct, so property
 * order and sizes must stay matched to it.
 */
namespace PaintDotNet.Direct3D11;

internal struct D3D11BufferDesc
{
    public int ByteWidth
    {
        get;
        set;
    }

    public D3D11Usage Usage
    {
        get;
        set;
    }

    public D3D11BindFlags BindFlags
    {
        get;
        set;
    }

    public D3D11CpuAccessFlags CpuAccessFlags
    {
        get;
        set;
    }

    public D3D11ResourceMiscFlags MiscFlags
    {
        get;
        set;
    }

    public int StructureByteStride
    {
        get;
        set;
    }
}
