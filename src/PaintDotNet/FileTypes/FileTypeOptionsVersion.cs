/*
 * Numbers save-options format versions; CurrentVersion aliases Version1, value 1.
 */
namespace PaintDotNet.FileTypes
{
    internal enum FileTypeOptionsVersion
    {
        Classic = 0,
        Version1 = 1,

        CurrentVersion = Version1,
    }
}
