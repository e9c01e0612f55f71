using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Exception thrown when a IBitmap is locked more than once at a time.
    /// </summary>
    public sealed class BitmapAlreadyLockedException : ImagingException
    {
        /// <summary>
        /// Constructs a BitmapAlreadyLockedException.
        /// </summary>
        public BitmapAlreadyLockedException()
            : base(ImagingError.BitmapAlreadyLocked)
        {
        }

        /// <summary>
        /// Constructs a BitmapAlreadyLockedException.
        /// </summary>
        public BitmapAlreadyLockedException(string message)
            : base(ImagingError.BitmapAlreadyLocked, message)
        {
        }

        /// <summary>
        /// Constructs a BitmapAlreadyLockedException.
        /// </summary>
        public BitmapAlreadyLockedException(Exception innerException)
            : base(ImagingError.BitmapAlreadyLocked, innerException)
        {
        }

        /// <summary>
        /// Constructs a BitmapAlreadyLockedException.
        /// </summary>
        public BitmapAlreadyLockedException(string message, Exception innerException)
            : base(ImagingError.BitmapAlreadyLocked, message, innerException)
        {
        }
    }
}
