namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that the specified metadata request can only be made from the "root" of the
/// metadata tree.
/// </summary>
[Serializable]
public class RequestOnlyValidAtMetadataRootException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RequestOnlyValidAtMetadataRootException"/> class.
    /// </summary>
    public RequestOnlyValidAtMetadataRootException()
        : base(ImagingError.RequestOnlyValidAtMetadataRoot)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RequestOnlyValidAtMetadataRootException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public RequestOnlyValidAtMetadataRootException(string message)
        : base(ImagingError.RequestOnlyValidAtMetadataRoot, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RequestOnlyValidAtMetadataRootException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public RequestOnlyValidAtMetadataRootException(Exception innerException)
        : base(ImagingError.RequestOnlyValidAtMetadataRoot, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RequestOnlyValidAtMetadataRootException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public RequestOnlyValidAtMetadataRootException(string message, Exception innerException)
        : base(ImagingError.RequestOnlyValidAtMetadataRoot, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RequestOnlyValidAtMetadataRootException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected RequestOnlyValidAtMetadataRootException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
