namespace PaintDotNet.Effects
{
    internal static class EffectFlagsExtensions
    {
        /// <summary>
        /// The rendering flags that a classic effect's options stand for. The barrier flag is stated
        /// in the negative in EffectFlags and in the positive here, so it is set when the option is
        /// absent; DisableSelectionClipping and UninitializedOutputBuffer have no classic option and
        /// stay clear.
        /// </summary>
        public static BitmapEffectRenderingFlags GetBitmapEffectRenderingFlags(EffectFlags flags)
        {
            BitmapEffectRenderingFlags result = BitmapEffectRenderingFlags.None;

            if (flags.HasFlag(EffectFlags.SingleThreaded))
            {
                result |= BitmapEffectRenderingFlags.SingleThreaded;
            }

            if (flags.HasFlag(EffectFlags.ForceAliasedSelectionQuality))
            {
                result |= BitmapEffectRenderingFlags.ForceAliasedSelectionQuality;
            }

            if (!flags.HasFlag(EffectFlags.FirstTileIsNotRenderedWithBarrier))
            {
                result |= BitmapEffectRenderingFlags.FirstTileIsRenderedWithBarrier;
            }

            return result;
        }
    }
}
