namespace PaintDotNet.Direct2D1.Effects
{
    public enum ConvertAlphaMode
    {
        /// <summary>
        /// Numbering starts at 1.
        /// </summary>
        Premultiply = 1,
        UnPremultiply = 2,
        StraightToPremultiplied = Premultiply,
        PremultipliedToStraight = UnPremultiply,
        StraightAlphaToPremultipliedAlpha = Premultiply,
        PremultipliedAlphaToStraightAlpha = UnPremultiply,
        Unpremultiply = UnPremultiply,
        PassThrough = Passthrough,
        None = Passthrough,
        StraightToStraight = Passthrough,
        PremultipliedToPremultiplied = Passthrough,
        PremultipliedToAlpha = UnPremultiply,
        AlphaToPremultiplied = Premultiply,
        // Names the effects use for data that keeps its alpha form: straight stays straight and
        // premultiplied stays premultiplied.
        Straight = Passthrough,
        Premultiplied = Passthrough,
        Passthrough = 3,
        // Forces the output opaque: the premultiplied colour is kept and alpha set to 1 (the
        // image as composited over black).
        Opaque = 4
    }
}
