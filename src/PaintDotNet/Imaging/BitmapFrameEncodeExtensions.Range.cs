namespace PaintDotNet.Imaging
{
    using System;
    using System.Collections.Generic;

    internal static partial class BitmapFrameEncodeExtensions
    {
        /// <summary>
        /// Hands the frame the colour contexts of a range of the list (none for a null list), as
        /// the encoder's form in <see cref="BitmapEncoderExtensions"/> does.
        /// </summary>
        public static void SetColorContexts(
            this IBitmapFrameEncode frame,
            IReadOnlyList<IColorContext>? colorContexts,
            int startIndex,
            int length)
        {
            ArgumentNullException.ThrowIfNull(frame);

            if (colorContexts is null)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(startIndex, 0);
                ArgumentOutOfRangeException.ThrowIfNotEqual(length, 0);
                frame.SetColorContexts(ReadOnlySpan<IColorContext>.Empty);
                return;
            }

            using var adapter = colorContexts.GetSpanAdapter(startIndex, length);
            frame.SetColorContexts(adapter);
        }
    }
}
