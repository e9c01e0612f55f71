namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that a data read from a stream could not be performed, or performed
/// correctly.
/// </summary>
[Serializable]
public class StreamReadException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StreamReadException"/> class.
    /// </summary>
    public StreamReadException()
        : base(ImagingError.StreamRead)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamReadException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public StreamReadException(string message)
        : base(ImagingError.StreamRead, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamReadException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public StreamReadException(Exception innerException)
        : base(ImagingError.StreamRead, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamReadException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public StreamReadException(string message, Exception innerException)
        : base(ImagingError.StreamRead, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamReadException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected StreamReadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
