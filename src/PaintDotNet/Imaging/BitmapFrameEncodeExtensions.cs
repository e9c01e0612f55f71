/*
 * Extension methods that adapt simple arguments to IBitmapFrameEncode calls: a whole color-context
 * list becomes a list with a start index and count, separate numbers become SizeInt32 or
 * Vector2Double, and the out-parameter pixel format becomes a return value.
 */
namespace PaintDotNet.Imaging
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PaintDotNet.Rendering;

    internal static partial class BitmapFrameEncodeExtensions
    {
        /// <summary>
        /// A null list forwards as (null, 0, 0), while a list of 3 contexts forwards as (list, 0,
        /// 3).
        /// </summary>
        public static void SetColorContexts(
            this IBitmapFrameEncode frame,
            IReadOnlyList<IColorContext>? colorContexts)
            => frame.SetColorContexts(colorContexts, 0, colorContexts?.Count ?? 0);

        /// <summary>
        /// The encoder may pick a format other than the one requested. The format it actually chose
        /// is returned.
        /// </summary>
        public static PixelFormat SetPixelFormat(this IBitmapFrameEncode frame, PixelFormat pixelFormat)
        {
            frame.SetPixelFormat(pixelFormat, out var actualPixelFormat);
            return actualPixelFormat;
        }

        public static void SetResolution(this IBitmapFrameEncode frame, double resX, double resY)
        {
            frame.SetResolution(new Vector2Double(resX, resY));
        }

        public static void SetSize(this IBitmapFrameEncode frame, int width, int height)
        {
            frame.SetSize(new SizeInt32(width, height));
        }
    }
}
