using System;

namespace PaintDotNet
{
    /// <summary>
    /// Thrown on an attempt to change something that is read-only (a read-only property or
    /// setting, a frozen collection).
    /// </summary>
    public class ReadOnlyException
        : InvalidOperationException
    {
        public ReadOnlyException()
            : base("The object is read-only")
        {
        }

        public ReadOnlyException(string message)
            : base(message)
        {
        }

        public ReadOnlyException(string message, Exception? innerException)
            : base(message, innerException)
        {
        }
    }
}
