using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an error that indicates that a <see cref="PaintDotNet.Direct2D1.Bitmap1"/>
/// or <see cref="PaintDotNet.Direct2D1.Bitmap"/> size exceeds the max surface size for the 
/// <see cref="PaintDotNet.Direct2D1.Device"/> upon which the bitmap is created.
/// </summary>
/// <remarks>
/// Applications generally should not need to catch this exception directly.
/// Instead, applications should prevent this condition in the first place, and
/// use the <see cref="PaintDotNet.Direct2D1.Device.MaximumBitmapSize"/> property to
/// determine the maximum size of a bitmap that may be created for a given Device.
/// </remarks>
public sealed class ExceedsMaxBitmapSizeException : Direct2D1Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ExceedsMaxBitmapSizeException"/> class.
    /// </summary>
    public ExceedsMaxBitmapSizeException()
        : base(Direct2D1Error.ExceedsMaxBitmapSize)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExceedsMaxBitmapSizeException"/> class
    /// using the specified diagnostic message string.
    /// </summary>
    /// <param name="message">The diagnostic message to assign to the exception instance.</param>
    public ExceedsMaxBitmapSizeException(string message)
        : base(Direct2D1Error.ExceedsMaxBitmapSize, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExceedsMaxBitmapSizeException"/> class
    /// with the specified inner (nested) exception.
    /// </summary>
    /// <param name="innerException">The inner (nested) exception.</param>
    public ExceedsMaxBitmapSizeException(Exception innerException)
        : base(Direct2D1Error.ExceedsMaxBitmapSize, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExceedsMaxBitmapSizeException"/> class
    /// using the specified diagnostic message string and the specified inner (nested) exception.
    /// </summary>
    /// <param name="message">The diagnostic message to assign to the exception instance.</param>
    /// <param name="innerException">The inner (nested) exception.</param>
    public ExceedsMaxBitmapSizeException(string message, Exception innerException)
        : base(Direct2D1Error.ExceedsMaxBitmapSize, message, innerException)
    {
    }
}
