/*
 * Read-only per-component JPEG parameters (an identifier, horizontal and vertical sampling factors
 * and a quantization table index) exposed through plain getters.
 */
namespace PaintDotNet.Native.LibJpeg;

internal readonly unsafe struct LibJpegComponentInfo
{
    private readonly int componentId;
    private readonly int hSampFactor;
    private readonly int vSampFactor;
    private readonly int quantTblNo;

    public int ComponentId => this.componentId;
    public int HSampFactor => this.hSampFactor;
    public int VSampFactor => this.vSampFactor;
    public int QuantTblNo => this.quantTblNo;
}
