namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that a stored value is not within the range of values currently supported
/// by the underlying surface or bitmap data.
/// </summary>
[Serializable]
public class ValueOutOfRangeException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValueOutOfRangeException"/> class.
    /// </summary>
    public ValueOutOfRangeException()
        : base(ImagingError.ValueOutOfRange)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueOutOfRangeException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public ValueOutOfRangeException(string message)
        : base(ImagingError.ValueOutOfRange, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueOutOfRangeException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public ValueOutOfRangeException(Exception innerException)
        : base(ImagingError.ValueOutOfRange, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueOutOfRangeException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public ValueOutOfRangeException(string message, Exception innerException)
        : base(ImagingError.ValueOutOfRange, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueOutOfRangeException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected ValueOutOfRangeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
