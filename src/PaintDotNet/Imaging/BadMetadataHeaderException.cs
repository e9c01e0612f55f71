using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Exception thrown when a file has bad metadata.
    /// </summary>
    public sealed class BadMetadataHeaderException : ImagingException
    {
        /// <summary>
        /// Constructs a BadMetadataHeaderException.
        /// </summary>
        public BadMetadataHeaderException()
            : base(ImagingError.BadMetadataHeader)
        {
        }

        /// <summary>
        /// Constructs a BadMetadataHeaderException.
        /// </summary>
        public BadMetadataHeaderException(string message)
            : base(ImagingError.BadMetadataHeader, message)
        {
        }

        /// <summary>
        /// Constructs a BadMetadataHeaderException.
        /// </summary>
        public BadMetadataHeaderException(Exception innerException)
            : base(ImagingError.BadMetadataHeader, innerException)
        {
        }

        /// <summary>
        /// Constructs a BadMetadataHeaderException.
        /// </summary>
        public BadMetadataHeaderException(string message, Exception innerException)
            : base(ImagingError.BadMetadataHeader, message, innerException)
        {
        }
    }
}
