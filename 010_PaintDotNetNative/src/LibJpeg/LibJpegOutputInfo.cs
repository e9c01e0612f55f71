namespace PaintDotNet.Native.LibJpeg;

/// <summary>
/// The output dimensions that jpeg_start_decompress computes, read back by
/// <see cref="LibJpegMethods.GetOutputInfo"/>. As <see cref="LibJpegImageInfo"/> mirrors the header
/// fields of the decompress struct, this mirrors its output fields in their native order and
/// types (output_width, output_height, out_color_components, output_components,
/// rec_outbuf_height), so fields must not be reordered or retyped.
/// </summary>
internal readonly unsafe struct LibJpegOutputInfo
{
    private readonly uint outputWidth;
    private readonly uint outputHeight;
    private readonly int outColorComponents;
    private readonly int outputComponents;
    private readonly int recOutbufHeight;

    public int OutputWidth => checked((int)this.outputWidth);
    public int OutputHeight => checked((int)this.outputHeight);
    public int OutColorComponents => this.outColorComponents;
    public int OutputComponents => this.outputComponents;
    public int RecOutbufHeight => this.recOutbufHeight;
}
