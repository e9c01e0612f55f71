namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown to indicate that the image or surface has been disposed or the surface is locked.
/// </summary>
[Serializable]
public class WrongStateException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="WrongStateException"/> class.
    /// </summary>
    public WrongStateException()
        : base(ImagingError.WrongState)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WrongStateException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">
    /// The message that describes the error.
    /// </param>
    public WrongStateException(string message)
        : base(ImagingError.WrongState, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WrongStateException"/> class with a specified inner exception.
    /// </summary>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public WrongStateException(Exception innerException)
        : base(ImagingError.WrongState, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WrongStateException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public WrongStateException(string message, Exception innerException)
        : base(ImagingError.WrongState, message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WrongStateException"/> class.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected WrongStateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
