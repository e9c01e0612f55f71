namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that the type of the input metadata does not match the expected type.
/// </summary>
[Serializable]
public class UnexpectedMetadataTypeException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedMetadataTypeException"/> class.
    /// </summary>
    public UnexpectedMetadataTypeException()
        : base(ImagingError.UnexpectedMetadataType)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedMetadataTypeException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public UnexpectedMetadataTypeException(string message)
        : base(ImagingError.UnexpectedMetadataType, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedMetadataTypeException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnexpectedMetadataTypeException(Exception innerException)
        : base(ImagingError.UnexpectedMetadataType, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedMetadataTypeException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnexpectedMetadataTypeException(string message, Exception innerException)
        : base(ImagingError.UnexpectedMetadataType, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedMetadataTypeException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected UnexpectedMetadataTypeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
