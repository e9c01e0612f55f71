namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that a requested pixel format is not supported.
/// </summary>
[Serializable]
public class UnsupportedPixelFormatException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedPixelFormatException"/> class.
    /// </summary>
    public UnsupportedPixelFormatException()
        : base(ImagingError.UnsupportedPixelFormat)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedPixelFormatException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public UnsupportedPixelFormatException(string message)
        : base(ImagingError.UnsupportedPixelFormat, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedPixelFormatException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnsupportedPixelFormatException(Exception innerException)
        : base(ImagingError.UnsupportedPixelFormat, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedPixelFormatException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnsupportedPixelFormatException(string message, Exception innerException)
        : base(ImagingError.UnsupportedPixelFormat, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedPixelFormatException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected UnsupportedPixelFormatException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
