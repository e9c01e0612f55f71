/*
 * Gives the bundled loader base the assembly file JpegXLFileType.dll and the type name
 * JpegXLFileType.
 */
namespace PaintDotNet.Data
{
    internal sealed class JpegXLFileTypeLoader
        : BundledFileTypeLoader
    {
        public JpegXLFileTypeLoader(IFileTypeHost fileTypeHost)
            : base(fileTypeHost, "JpegXLFileType.dll", "JpegXLFileType")
        {
        }
    }
}
