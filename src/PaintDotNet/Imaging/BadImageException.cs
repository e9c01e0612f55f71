using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Exception thrown when a file has bad image data.
    /// </summary>
    public sealed class BadImageException : ImagingException
    {
        /// <summary>
        /// Constructs a BadImageException.
        /// </summary>
        public BadImageException()
            : base(ImagingError.BadImage)
        {
        }

        /// <summary>
        /// Constructs a BadImageException.
        /// </summary>
        public BadImageException(string message)
            : base(ImagingError.BadImage, message)
        {
        }

        /// <summary>
        /// Constructs a BadImageException.
        /// </summary>
        public BadImageException(Exception innerException)
            : base(ImagingError.BadImage, innerException)
        {
        }

        /// <summary>
        /// Constructs a BadImageException.
        /// </summary>
        public BadImageException(string message, Exception innerException)
            : base(ImagingError.BadImage, message, innerException)
        {
        }
    }
}
