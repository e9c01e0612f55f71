namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// The alpha form the Premultiply effect gives its output (numbered as the other alpha modes).
    /// </summary>
    public enum PremultiplyAlphaMode
    {
        Premultiplied = 1,
        Straight = 2
    }
}
