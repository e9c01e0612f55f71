/*
 * Loads the WebP file type bundled in WebPFileType.dll, handing the supplied host to it.
 */
using PaintDotNet.IO;

namespace PaintDotNet.Data
{
    internal sealed class WebPFileTypeLoader
        : BundledFileTypeLoader
    {
        public WebPFileTypeLoader(IFileTypeHost fileTypeHost)
            : base(fileTypeHost, "WebPFileType.dll", "WebPFileType")
        {
        }
    }
}
