/*
 * Plain mutable value type holding a first element index, an element count and view flags.
 */
namespace PaintDotNet.Direct3D11;

internal struct D3D11BufferUav
{
    public int FirstElement { get; set; }
    public int NumElements { get; set; }
    public D3D11BufferUavFlags Flags { get; set; }
}
