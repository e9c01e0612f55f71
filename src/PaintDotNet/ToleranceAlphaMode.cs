namespace PaintDotNet;

/// <summary>
/// How a colour's alpha counts when two colours are compared against the tolerance (the paint
/// bucket's fill): as one more channel beside blue, green and red, or as the weight of the colour
/// (the colours premultiplied by their alpha are compared, so all fully transparent pixels match).
/// </summary>
internal enum ToleranceAlphaMode
{
    Default,
    Premultiplied
}
