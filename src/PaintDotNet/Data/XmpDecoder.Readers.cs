using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed partial class XmpDecoder
    {
        /// <summary>
        /// The frame's XMP blocks, wherever they sit in its metadata tree (top-level in HEIF, under
        /// IFD0 in TIFF and JPEG XR); XMP blocks are not searched further. The caller owns each
        /// yielded reader; every other reader is released here.
        /// </summary>
        private static IEnumerable<IMetadataReader> GetXmpMetadataReaders(IBitmapFrameDecode frame)
        {
            using IMetadataBlockReader? blockReader = frame.TryCreateRef<IMetadataBlockReader>();
            if (blockReader is null)
            {
                yield break;
            }

            Stack<IMetadataReader> stack = new Stack<IMetadataReader>();
            try
            {
                // Pushed last to first, so blocks are visited in the order the frame lists them.
                foreach (IMetadataReader reader in blockReader.EnumerateReaders().Reverse())
                {
                    stack.Push(reader);
                }

                while (stack.TryPop(out IMetadataReader? reader))
                {
                    if (reader.MetadataFormat == MetadataFormats.XMP)
                    {
                        yield return reader;
                        continue;
                    }

                    using (reader)
                    {
                        foreach (IMetadataReader child in reader.EnumerateReaders().Reverse())
                        {
                            stack.Push(child);
                        }
                    }
                }
            }
            finally
            {
                while (stack.TryPop(out IMetadataReader? reader))
                {
                    reader.Dispose();
                }
            }
        }
    }
}
