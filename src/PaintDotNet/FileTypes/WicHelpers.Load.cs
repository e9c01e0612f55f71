using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.FileTypes;

internal static partial class WicHelpers
{
    /// <summary>
    /// The containers that the imaging codecs can decode but that the program loads with its own
    /// (bundled) file type instead: WebP, JPEG XL and DDS. Returns null for any other container;
    /// the caller owns (and disposes) the file type returned.
    /// </summary>
    private static IFileType? TryGetNonWicFileType(IBitmapDecoder decoder)
    {
        ContainerFormat containerFormat = decoder.ContainerFormat;

        if (containerFormat == ContainerFormats.WebP)
        {
            return new WebPFileType(new FileTypeHost());
        }
        else if (containerFormat == ContainerFormats.JpegXL)
        {
            return new JpegXLFileType(new FileTypeHost());
        }
        else if (containerFormat == ContainerFormats.Dds)
        {
            return new DdsFileType(new FileTypeHost());
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The frame as the document's layer takes it: in its own pixel format when the document
    /// factory supports that, else converted to the RGBA format that holds its precision (or to
    /// Bgra32 when the factory supports neither). finalSourceMetadata is a new reference to the
    /// loaded metadata, marked as HDR when the file's CICP data says so; the caller disposes both.
    /// </summary>
    private static IBitmapSource CreateFinalSource(
        IBitmapFrameDecode frame,
        IReadOnlyList<PixelFormat> supportedPixelFormats,
        IFileTypeDocumentMetadata documentMetadata,
        HdrCicpMetadata hdrCicpMetadata,
        out IFileTypeDocumentMetadata finalSourceMetadata)
    {
        PixelFormat sourceFormat = frame.PixelFormat;
        IBitmapSource finalSource;
        if (supportedPixelFormats.Contains(sourceFormat))
        {
            finalSource = frame.CreateRef<IBitmapSource>();
        }
        else
        {
            PixelFormat targetFormat;
            if (!ColorManagementHelpers.TryGetTargetRgbaFormat(in sourceFormat, out targetFormat)
                || !supportedPixelFormats.Contains(targetFormat))
            {
                targetFormat = PixelFormats.Bgra32;
            }

            finalSource = frame.CreateFormatConverter(in targetFormat);
        }

        finalSourceMetadata = documentMetadata.CreateRef<IFileTypeDocumentMetadata>();
        if (hdrCicpMetadata.IsHdr == true)
        {
            ApplyHdrDocumentMetadata(finalSourceMetadata.Hdr, hdrCicpMetadata);
        }

        return finalSource;
    }
}
