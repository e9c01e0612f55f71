namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that the data being written is larger than the buffer being written to.
/// </summary>
[Serializable]
public class UnexpectedSizeException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedSizeException"/> class.
    /// </summary>
    public UnexpectedSizeException()
        : base(ImagingError.UnexpectedSize)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedSizeException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public UnexpectedSizeException(string message)
        : base(ImagingError.UnexpectedSize, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedSizeException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnexpectedSizeException(Exception innerException)
        : base(ImagingError.UnexpectedSize, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedSizeException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnexpectedSizeException(string message, Exception innerException)
        : base(ImagingError.UnexpectedSize, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedSizeException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected UnexpectedSizeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
