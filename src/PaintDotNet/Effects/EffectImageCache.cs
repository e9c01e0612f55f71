using System;
using System.Collections.Concurrent;
using System.Drawing;
using PaintDotNet.ComponentModel;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// One image per effect type: the first instance of a type to be constructed sets it, and every
    /// later instance of that type shares it, whatever image it passed. An image given as a GDI+
    /// image is copied first, so the effect may dispose its own.
    /// </summary>
    internal static class EffectImageCache
    {
        private static readonly ConcurrentDictionary<Type, IBitmapSource?> typeToBitmap = new();

        /// <summary>
        /// A new reference to the type's image, which the caller disposes; null when the type has
        /// none. The image may be an IBitmapSource, a GDI+ Image or null.
        /// </summary>
        public static IBitmapSource? GetTypeAssociatedBitmap(Type type, object? image)
        {
            ArgumentNullException.ThrowIfNull(type);

            if (!typeToBitmap.TryGetValue(type, out IBitmapSource? bitmap))
            {
                IBitmapSource? newBitmap = CreateBitmap(image);
                if (typeToBitmap.TryAdd(type, newBitmap))
                {
                    bitmap = newBitmap;
                }
                else
                {
                    // Another thread stored this type's image first; that one is shared instead.
                    newBitmap?.Dispose();
                    bitmap = typeToBitmap[type];
                }
            }

            return bitmap?.CreateRef<IBitmapSource>();
        }

        private static IBitmapSource? CreateBitmap(object? image)
        {
            switch (image)
            {
                case null:
                    return null;

                case IBitmapSource bitmapSource:
                    return bitmapSource.CreateRef<IBitmapSource>();

                case Image gdipImage:
                    return ((Image)gdipImage.Clone()).CreateBitmapSourceAdapter();

                default:
                    throw new ArgumentException($"The image must be an {nameof(IBitmapSource)} or an {nameof(Image)}", nameof(image));
            }
        }
    }
}
