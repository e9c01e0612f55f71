/*
 * Chooses whether a JPEG index is built on demand or at load time.
 */
namespace PaintDotNet.Imaging;

public enum JpegIndexingOptions
{
    GenerateOnDemand = 0x0,
    GenerateOnLoad = 0x1,
}
