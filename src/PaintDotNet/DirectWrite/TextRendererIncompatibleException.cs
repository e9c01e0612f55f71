/*
 * Exception for the DirectWrite error TextRendererIncompatible. Each constructor passes that fixed
 * error code to DirectWriteException, along with whatever message and inner exception it receives.
 */
namespace PaintDotNet.DirectWrite;

public sealed class TextRendererIncompatibleException
    : DirectWriteException
{
    public TextRendererIncompatibleException()
        : base(DirectWriteError.TextRendererIncompatible)
    {
    }

    public TextRendererIncompatibleException(string? message)
        : base(DirectWriteError.TextRendererIncompatible, message)
    {
    }

    public TextRendererIncompatibleException(Exception? innerException)
        : base(DirectWriteError.TextRendererIncompatible, innerException)
    {
    }

    public TextRendererIncompatibleException(string? message, Exception? innerException)
        : base(DirectWriteError.TextRendererIncompatible, message, innerException)
    {
    }
}
