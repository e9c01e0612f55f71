namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that the API does not support the requested operation.
/// </summary>
[Serializable]
public class UnsupportedOperationException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedOperationException"/> class.
    /// </summary>
    public UnsupportedOperationException()
        : base(ImagingError.UnsupportedOperation)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedOperationException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public UnsupportedOperationException(string message)
        : base(ImagingError.UnsupportedOperation, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedOperationException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnsupportedOperationException(Exception innerException)
        : base(ImagingError.UnsupportedOperation, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedOperationException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public UnsupportedOperationException(string message, Exception innerException)
        : base(ImagingError.UnsupportedOperation, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedOperationException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected UnsupportedOperationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
