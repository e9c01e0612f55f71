namespace PaintDotNet.Direct2D1.Effects;

partial class EdgeDetectionEffect
{
    /// <summary>
    /// Creates the built-in effect from the given catalog; the other constructors chain here.
    /// </summary>
    private EdgeDetectionEffect(IDeviceEffectFactory factory, BuiltInEffectCatalog catalog)
        : base(factory, catalog)
    {
    }
}
