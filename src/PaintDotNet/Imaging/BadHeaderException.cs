using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Exception thrown when a file has a bad header. This could also
    /// mean that there is no data in the file at all, or that the file
    /// is too short.
    /// </summary>
    public sealed class BadHeaderException : ImagingException 
    {
        /// <summary>
        /// Constructs a BadHeaderException.
        /// </summary>
        public BadHeaderException()
            : base(ImagingError.BadHeader)
        {
        }

        /// <summary>
        /// Constructs a BadHeaderException.
        /// </summary>
        public BadHeaderException(string message)
            : base(ImagingError.BadHeader, message)
        {
        }

        /// <summary>
        /// Constructs a BadHeaderException.
        /// </summary>
        public BadHeaderException(Exception innerException)
            : base(ImagingError.BadHeader, innerException)
        {
        }

        /// <summary>
        /// Constructs a BadHeaderException.
        /// </summary>
        public BadHeaderException(string message, Exception innerException)
            : base(ImagingError.BadHeader, message, innerException)
        {
        }
    }
}
