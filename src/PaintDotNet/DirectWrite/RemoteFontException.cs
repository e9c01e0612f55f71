/*
 * DirectWrite exception whose error code is always RemoteFont. Each of the four constructors
 * passes that code to the base class along with whatever message or inner exception it receives.
 */
namespace PaintDotNet.DirectWrite
{
    public sealed class RemoteFontException : DirectWriteException
    {
        public RemoteFontException()
            : base(DirectWriteError.RemoteFont)
        {
        }

        public RemoteFontException(string message)
            : base(DirectWriteError.RemoteFont, message)
        {
        }

        public RemoteFontException(Exception innerException)
            : base(DirectWriteError.RemoteFont, innerException)
        {
        }

        public RemoteFontException(string message, Exception innerException)
            : base(DirectWriteError.RemoteFont, message, innerException)
        {
        }
    }
}
