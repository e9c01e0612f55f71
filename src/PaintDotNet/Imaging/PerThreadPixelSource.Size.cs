namespace PaintDotNet.Imaging;

internal sealed partial class PerThreadPixelSource
{
    /// <summary>The size of the per-thread outputs, read from the exemplar at construction.</summary>
    public int Width => this.size.Width;

    public int Height => this.size.Height;
}
