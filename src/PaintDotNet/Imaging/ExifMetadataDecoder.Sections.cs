using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal partial class ExifMetadataDecoder
{
    /// <summary>
    /// The readers that hold a section's tags: every block of the section's format in the metadata
    /// tree, outside XMP. Formats whose blocks sit elsewhere (HEIF) override this.
    /// </summary>
    protected virtual IEnumerable<IMetadataQueryReader> TryGetMetadataReadersForExifSection(IMetadataQueryReader metadata, ExifSection section)
    {
        MetadataFormat metadataFormat = ExifHelpers.GetMetadataFormatForExifSection(section);
        return FindNonXmpReaders(metadata, r => r.GetMetadataFormat() == metadataFormat);
    }
}
