namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that a data write to a stream could not be performed, or performed
/// correctly.
/// </summary>
[Serializable]
public class StreamWriteException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StreamWriteException"/> class.
    /// </summary>
    public StreamWriteException()
        : base(ImagingError.StreamWrite)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamWriteException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public StreamWriteException(string message)
        : base(ImagingError.StreamWrite, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamWriteException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public StreamWriteException(Exception innerException)
        : base(ImagingError.StreamWrite, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamWriteException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public StreamWriteException(string message, Exception innerException)
        : base(ImagingError.StreamWrite, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamWriteException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected StreamWriteException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
