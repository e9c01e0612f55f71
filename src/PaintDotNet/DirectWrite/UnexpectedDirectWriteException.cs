/*
 * Exception for DirectWriteError.Unexpected. Each constructor forwards that fixed error code, and
 * any message or inner exception, to DirectWriteException.
 */
namespace PaintDotNet.DirectWrite;

public sealed class UnexpectedDirectWriteException
    : DirectWriteException
{
    public UnexpectedDirectWriteException()
        : base(DirectWriteError.Unexpected)
    {
    }

    public UnexpectedDirectWriteException(string? message)
        : base(DirectWriteError.Unexpected, message)
    {
    }

    public UnexpectedDirectWriteException(Exception? innerException)
        : base(DirectWriteError.Unexpected, innerException)
    {
    }

    public UnexpectedDirectWriteException(string? message, Exception? innerException)
        : base(DirectWriteError.Unexpected, message, innerException)
    {
    }
}
