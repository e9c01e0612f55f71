/*
 * Exception for the DirectWrite error TooManyFontDownloads. Each constructor passes that fixed
 * error code to DirectWriteException, together with any message and inner exception given.
 */
namespace PaintDotNet.DirectWrite;

public sealed class TooManyFontDownloadsException
    : DirectWriteException
{
    public TooManyFontDownloadsException()
        : base(DirectWriteError.TooManyFontDownloads)
    {
    }

    public TooManyFontDownloadsException(string? message)
        : base(DirectWriteError.TooManyFontDownloads, message)
    {
    }

    public TooManyFontDownloadsException(Exception? innerException)
        : base(DirectWriteError.TooManyFontDownloads, innerException)
    {
    }

    public TooManyFontDownloadsException(string? message, Exception? innerException)
        : base(DirectWriteError.TooManyFontDownloads, message, innerException)
    {
    }
}
