namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that the image cannot be decoded because its content does not conform
/// to a supported format.
/// </summary>
[Serializable]
public class UnknownImageFormatException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownImageFormatException"/> class.
    /// </summary>
    public UnknownImageFormatException()
        : base(ImagingError.UnknownImageFormat)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownImageFormatException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public UnknownImageFormatException(string message)
        : base(ImagingError.UnknownImageFormat, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownImageFormatException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnknownImageFormatException(Exception innerException)
        : base(ImagingError.UnknownImageFormat, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownImageFormatException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnknownImageFormatException(string message, Exception innerException)
        : base(ImagingError.UnknownImageFormat, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownImageFormatException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected UnknownImageFormatException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
