/*
 * Lets callers pass a whole list of color contexts to an encoder; a null list becomes offset zero
 * and count zero.
 */
namespace PaintDotNet.Imaging
{
    using System.Collections.Generic;

    internal static class BitmapEncoderExtensions
    {
        public static void SetColorContexts(
            this IBitmapEncoder bitmapEncoder,
            IReadOnlyList<IColorContext>? colorContexts)
            => bitmapEncoder.SetColorContexts(colorContexts, 0, colorContexts?.Count ?? 0);
    }
}
