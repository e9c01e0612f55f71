namespace PaintDotNet.Direct2D1.Effects
{
    public sealed partial class HdrToneMapEffect
    {
        /// <summary>
        /// Makes the built-in effect from the catalog given (Default follows the process-wide
        /// choice).
        /// </summary>
        internal HdrToneMapEffect(IDeviceEffectFactory factory, BuiltInEffectCatalog catalog)
            : base(factory, catalog)
        {
        }
    }
}
