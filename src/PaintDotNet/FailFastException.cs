using System;

namespace PaintDotNet
{
    /// <summary>
    /// Thrown where a failure cannot be reported and must not be survived, such as a dispose
    /// failure during a native Release: making one ends the process at once, with the failure as
    /// the reason.
    /// </summary>
    public sealed class FailFastException
        : Exception
    {
        public FailFastException(Exception innerException)
            : this(innerException?.Message ?? "Fail fast", innerException)
        {
        }

        public FailFastException(string message, Exception? innerException)
            : base(message, innerException)
        {
            Environment.FailFast(message, innerException);
        }
    }
}
