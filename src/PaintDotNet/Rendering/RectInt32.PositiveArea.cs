namespace PaintDotNet.Rendering;

partial struct RectInt32
{
    /// <summary>
    /// The name that the bitmap code uses for <see cref="HasArea"/>: both sides above 0.
    /// </summary>
    public readonly bool HasPositiveArea => this.HasArea;
}
