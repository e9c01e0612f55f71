/*
 * Mirrors DXGI_SURFACE_DESC field for field in sequential layout (width, height, format, sample
 * description), which lets DxgiSurface bit-cast the native struct straight into it.
 */
using System.Runtime.InteropServices;

namespace PaintDotNet.Dxgi;

[StructLayout(LayoutKind.Sequential)]
internal struct DxgiSurfaceDescription
{
    private uint width;
    private uint height;
    private DxgiFormat format;
    private DxgiSampleDescription sampleDesc;

    public uint Width
    {
        readonly get => this.width;
        set => this.width = value;
    }

    public uint Height
    {
        readonly get => this.height;
        set => this.height = value;
    }

    public DxgiFormat Format
    {
        readonly get => this.format;
        set => this.format = value;
    }

    /// <summary>
    /// Exposes the sample description field under the name Description.
    /// </summary>
    public DxgiSampleDescription Description
    {
        readonly get => this.sampleDesc;
        set => this.sampleDesc = value;
    }
}
