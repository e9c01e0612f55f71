/*
 * Convenience overloads for creating an in-memory font file reference. The pointer-extent overload
 * passes null as the third argument. The span overload pins the bytes and forwards them as a
 * pointer extent.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.DirectWrite
{
    internal static class InMemoryFontFileLoaderExtensions
    {
        public static IFontFile CreateInMemoryFontFileReference(this IInMemoryFontFileLoader fontFileLoader, IDirectWriteFactory factory, ExtentPtr<byte> fontData)
        {
            Validate.IsNotNull(fontFileLoader);

            return fontFileLoader.CreateInMemoryFontFileReference(factory, fontData, null);
        }

        public static unsafe IFontFile CreateInMemoryFontFileReference(this IInMemoryFontFileLoader fontFileLoader, IDirectWriteFactory factory, ReadOnlySpan<byte> fontData)
        {
            Validate.IsNotNull(fontFileLoader);

            // The pointer is valid only inside this block, so the call receives it while the span
            // is pinned. An empty span gives a null pointer with length zero.
            fixed (byte* fontDataPtr = &fontData.GetPinnableReference())
            {
                return fontFileLoader.CreateInMemoryFontFileReference(factory, new ExtentPtr<byte>(fontDataPtr, fontData.Length));
            }
        }
    }
}
