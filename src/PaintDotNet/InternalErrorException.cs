using System;

namespace PaintDotNet
{
    /// <summary>
    /// A state the program's own code should never reach: a bug, not a user or system error.
    /// </summary>
    public class InternalErrorException
        : Exception
    {
        public InternalErrorException()
            : base("An internal error occurred")
        {
        }

        public InternalErrorException(string? message)
            : base(message)
        {
        }

        public InternalErrorException(Exception? innerException)
            : base(innerException?.Message ?? "An internal error occurred", innerException)
        {
        }

        public InternalErrorException(string? message, Exception? innerException)
            : base(message, innerException)
        {
        }
    }
}
