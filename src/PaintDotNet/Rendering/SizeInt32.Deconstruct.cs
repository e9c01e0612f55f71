namespace PaintDotNet.Rendering;

public partial struct SizeInt32
{
    /// <summary>
    /// Splits the size into its width and height: <c>(width, height) = size</c>.
    /// </summary>
    public readonly void Deconstruct(out int width, out int height)
    {
        width = this.width;
        height = this.height;
    }
}
