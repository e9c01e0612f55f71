namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that the dimensions of a source rectangle does not match the dimensions of
/// a destination buffer or surface.
/// </summary>
[Serializable]
public class SourceRectDoesNotMatchDimensionsException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SourceRectDoesNotMatchDimensionsException"/> class.
    /// </summary>
    public SourceRectDoesNotMatchDimensionsException()
        : base(ImagingError.SourceRectDoesNotMatchDimensions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SourceRectDoesNotMatchDimensionsException"/> class with a specified
    /// error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public SourceRectDoesNotMatchDimensionsException(string message)
        : base(ImagingError.SourceRectDoesNotMatchDimensions, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SourceRectDoesNotMatchDimensionsException"/> class with a
    /// specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public SourceRectDoesNotMatchDimensionsException(Exception innerException)
        : base(ImagingError.SourceRectDoesNotMatchDimensions, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SourceRectDoesNotMatchDimensionsException"/> class with a
    /// specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public SourceRectDoesNotMatchDimensionsException(string message, Exception innerException)
        : base(ImagingError.SourceRectDoesNotMatchDimensions, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SourceRectDoesNotMatchDimensionsException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected SourceRectDoesNotMatchDimensionsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
