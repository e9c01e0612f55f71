namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Format: the older name of the metadata readers' (and writers') MetadataFormat, which the
    /// metadata coders still use.
    /// </summary>
    internal static class MetadataFormatExtensions
    {
        extension(IMetadataReader reader)
        {
            public MetadataFormat Format => reader.MetadataFormat;
        }

        extension(IMetadataQueryReader reader)
        {
            public MetadataFormat Format => reader.MetadataFormat;
        }
    }
}
