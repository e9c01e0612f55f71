/*
 * InvalidOperationException subtype raised for libjpeg failures, carrying only a message.
 */
namespace PaintDotNet.Native.LibJpeg;

internal sealed class LibJpegException
    : InvalidOperationException
{
    public LibJpegException(string message)
        : base(message)
    {
    }
}
