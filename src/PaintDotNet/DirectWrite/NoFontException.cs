/*
 * DirectWrite exception whose error code is always NoFont. Each constructor forwards that code to
 * the base class with any message or inner exception it received.
 */
namespace PaintDotNet.DirectWrite
{
    public sealed class NoFontException : DirectWriteException
    {
        public NoFontException()
            : base(DirectWriteError.NoFont)
        {
        }

        public NoFontException(string message)
            : base(DirectWriteError.NoFont, message)
        {
        }

        public NoFontException(Exception innerException)
            : base(DirectWriteError.NoFont, innerException)
        {
        }

        public NoFontException(string message, Exception innerException)
            : base(DirectWriteError.NoFont, message, innerException)
        {
        }
    }
}
