/*
 * Loads a document from the stream, converts it to the native document type and disposes the
 * loaded document once the conversion returns.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace PaintDotNet.FileTypes
{
    internal static class FileTypeLoaderExtensions
    {
        internal static INativeFileTypeDocument LoadAndConvertToNative(this IFileTypeLoader loader, Stream input)
        {
            using (var document = loader.Load(input))
            {
                return document.ConvertToNative(true);
            }
        }
    }
}
