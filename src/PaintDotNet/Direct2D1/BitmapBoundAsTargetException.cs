using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The operation could not be completed because the bitmap is bound as a render target.
/// </summary>
public sealed class BitmapBoundAsTargetException
    : Direct2D1Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BitmapBoundAsTargetException"/> class.
    /// </summary>
    /// <remarks>
    /// This constructor initializes the <see cref="Exception.Message"/> property of the new instance to a system-supplied message that describes the error, such as "A Direct2D1 call returned an error." This message takes into account the current system culture.
    /// </remarks>
    public BitmapBoundAsTargetException()
        : base(Direct2D1Error.BitmapBoundAsTarget)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitmapBoundAsTargetException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <remarks>
    /// The content of <paramref name="message"/> is intended to be understood by humans. The caller of this constructor is required to ensure that this string has been localized for the current system culture.
    /// </remarks>
    public BitmapBoundAsTargetException(string message)
        : base(Direct2D1Error.BitmapBoundAsTarget, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitmapBoundAsTargetException"/> class.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
    /// <remarks>
    /// An exception that is thrown as a direct result of a previous exception should include a reference to the previous exception in the InnerException property. The InnerException property returns the same value that is passed into the constructor, or a null reference if the InnerException property does not supply the inner exception value to the constructor.
    /// </remarks>
    public BitmapBoundAsTargetException(Exception innerException)
        : base(Direct2D1Error.BitmapBoundAsTarget, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitmapBoundAsTargetException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
    /// <remarks>
    /// The content of <paramref name="message"/> is intended to be understood by humans. The caller of this constructor is required to ensure that this string has been localized for the current system culture.
    /// An exception that is thrown as a direct result of a previous exception should include a reference to the previous exception in the InnerException property. The InnerException property returns the same value that is passed into the constructor, or a null reference if the InnerException property does not supply the inner exception value to the constructor.
    /// </remarks>
    public BitmapBoundAsTargetException(string message, Exception innerException)
        : base(Direct2D1Error.BitmapBoundAsTarget, message, innerException)
    {
    }
}
