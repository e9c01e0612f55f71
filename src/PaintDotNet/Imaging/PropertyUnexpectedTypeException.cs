namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown when the type of the stored property being requested does not match the type expected
/// by the caller.
/// </summary>
[Serializable]
public class PropertyUnexpectedTypeException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyUnexpectedTypeException"/> class.
    /// </summary>
    public PropertyUnexpectedTypeException()
        : base(ImagingError.PropertyUnexpectedType)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyUnexpectedTypeException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public PropertyUnexpectedTypeException(string message)
        : base(ImagingError.PropertyUnexpectedType, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyUnexpectedTypeException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public PropertyUnexpectedTypeException(Exception innerException)
        : base(ImagingError.PropertyUnexpectedType, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyUnexpectedTypeException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public PropertyUnexpectedTypeException(string message, Exception innerException)
        : base(ImagingError.PropertyUnexpectedType, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyUnexpectedTypeException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected PropertyUnexpectedTypeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
