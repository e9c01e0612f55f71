namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that the stream is not available for the requested operation.
/// </summary>
[Serializable]
public class StreamNotAvailableException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StreamNotAvailableException"/> class.
    /// </summary>
    public StreamNotAvailableException()
        : base(ImagingError.StreamNotAvailable)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamNotAvailableException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public StreamNotAvailableException(string message)
        : base(ImagingError.StreamNotAvailable, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamNotAvailableException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public StreamNotAvailableException(Exception innerException)
        : base(ImagingError.StreamNotAvailable, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamNotAvailableException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public StreamNotAvailableException(string message, Exception innerException)
        : base(ImagingError.StreamNotAvailable, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamNotAvailableException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected StreamNotAvailableException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
