namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that the number of metadata instances in a block exceeds the
/// implementation's limits, or <see cref="ImagingFactory.MaximumMetadataItemCount"/> if the block is the root
/// metadata block.
/// </summary>
[Serializable]
public class TooMuchMetadataException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TooMuchMetadataException"/> class.
    /// </summary>
    public TooMuchMetadataException()
        : base(ImagingError.TooMuchMetadata)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TooMuchMetadataException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public TooMuchMetadataException(string message)
        : base(ImagingError.TooMuchMetadata, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TooMuchMetadataException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public TooMuchMetadataException(Exception innerException)
        : base(ImagingError.TooMuchMetadata, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TooMuchMetadataException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public TooMuchMetadataException(string message, Exception innerException)
        : base(ImagingError.TooMuchMetadata, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TooMuchMetadataException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected TooMuchMetadataException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
