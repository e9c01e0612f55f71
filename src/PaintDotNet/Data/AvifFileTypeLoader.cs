/*
 * Points the bundled loader at "AvifFileType.dll" with the name "AvifFileType".
 */
namespace PaintDotNet.Data
{
    internal sealed class AvifFileTypeLoader
        : BundledFileTypeLoader
    {
        public AvifFileTypeLoader(IFileTypeHost fileTypeHost)
            : base(fileTypeHost, "AvifFileType.dll", "AvifFileType")
        {
        }
    }
}
