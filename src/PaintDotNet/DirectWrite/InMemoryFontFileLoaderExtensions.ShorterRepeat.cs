/*
 * Extension that supplies the shared DirectWriteFactory.Instance, so callers can create an
 * in-memory font file reference from a loader, font bytes and an optional owner without passing a
 * factory.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.DirectWrite
{
    internal static class InMemoryFontFileLoaderExtensions
    {
        public static IFontFile CreateInMemoryFontFileReference(
            this IInMemoryFontFileLoader fontFileLoader,
            ExtentPtr<byte> fontData,
            IObjectRef? ownerObject)
        {
            Validate.IsNotNull(fontFileLoader, nameof(fontFileLoader));

            var factory = DirectWriteFactory.Instance;
            return fontFileLoader.CreateInMemoryFontFileReference(factory, fontData, ownerObject);
        }
    }
}
