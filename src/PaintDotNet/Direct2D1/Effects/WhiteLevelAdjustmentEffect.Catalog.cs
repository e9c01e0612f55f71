namespace PaintDotNet.Direct2D1.Effects;

public sealed partial class WhiteLevelAdjustmentEffect
{
    /// <summary>
    /// Makes the built-in effect from the catalog given (Default follows the process-wide choice).
    /// </summary>
    internal WhiteLevelAdjustmentEffect(IDeviceEffectFactory factory, BuiltInEffectCatalog catalog)
        : base(factory, catalog)
    {
    }
}
