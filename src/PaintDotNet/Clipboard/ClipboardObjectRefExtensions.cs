/*
 * Typed shortcuts over CreateRef(Type) for clipboard images and masked bitmaps: each passes its
 * own interface type and casts the result back, so callers get a new reference of the same
 * interface without writing the cast.
 */
using PaintDotNet.Clipboard.Proxies;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Clipboard
{
    public static class ClipboardObjectRefExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IClipboardImage CreateRef(this IClipboardImage objectRef)
        {
            return (IClipboardImage)objectRef.CreateRef(typeof(IClipboardImage));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IClipboardImage<TPixel> CreateRefT<TPixel>(this IClipboardImage<TPixel> objectRef)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The closed type IClipboardImage<TPixel> is requested, so with TPixel as ColorBgra32
            // the returned ref must implement IClipboardImage<ColorBgra32> or the cast throws.
            return (IClipboardImage<TPixel>)objectRef.CreateRef(typeof(IClipboardImage<TPixel>));
        }
    }
}

namespace PaintDotNet.Clipboard
{
    /// <summary>
    /// Internal class, so this overload is usable only inside this assembly.
    /// </summary>
    internal static class ClipboardObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IMaskedBitmap CreateRef(this IMaskedBitmap objectRef)
        {
            return (IMaskedBitmap)objectRef.CreateRef(typeof(IMaskedBitmap));
        }
    }
}
