/*
 * DirectWrite exception whose error code is always NoColor. Each constructor passes that code to
 * the base class together with any message or inner exception it was given.
 */
namespace PaintDotNet.DirectWrite
{
    public sealed class NoColorException : DirectWriteException
    {
        public NoColorException()
            : base(DirectWriteError.NoColor)
        {
        }

        public NoColorException(string message)
            : base(DirectWriteError.NoColor, message)
        {
        }

        public NoColorException(Exception innerException)
            : base(DirectWriteError.NoColor, innerException)
        {
        }

        public NoColorException(string message, Exception innerException)
            : base(DirectWriteError.NoColor, message, innerException)
        {
        }
    }
}
