using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Exception thrown when a file has bad essential data.
    /// </summary>
    public sealed class BadStreamDataException : ImagingException
    {
        /// <summary>
        /// Constructs a BadStreamDataException.
        /// </summary>
        public BadStreamDataException()
            : base(ImagingError.BadStreamData)
        {
        }

        /// <summary>
        /// Constructs a BadStreamDataException.
        /// </summary>
        public BadStreamDataException(string message)
            : base(ImagingError.BadStreamData, message)
        {
        }

        /// <summary>
        /// Constructs a BadStreamDataException.
        /// </summary>
        public BadStreamDataException(Exception innerException)
            : base(ImagingError.BadStreamData, innerException)
        {
        }

        /// <summary>
        /// Constructs a BadStreamDataException.
        /// </summary>
        public BadStreamDataException(string message, Exception innerException)
            : base(ImagingError.BadStreamData, message, innerException)
        {
        }
    }
}
