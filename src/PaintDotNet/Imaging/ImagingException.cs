using System;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

#pragma warning disable SYSLIB0051 // Type or member is obsolete

/// <summary>
/// The base class of exceptions that are thrown in response to a native imaging error.
/// </summary>
[Serializable]
public abstract class ImagingException
    : InteropException
{
    /// <summary>
    /// Gets <see cref="ImagingError"/> associated with the exception.
    /// </summary>
    public ImagingError Error => (ImagingError)HResult;

    /// <summary>
    /// Every shorter constructor funnels into the four-argument one, so the error code always
    /// reaches the base as the HResult, which is where Error reads it back from.
    /// </summary>
    internal ImagingException(ImagingError error)
        : this(error, null, null)
    {
    }

    /// <summary>
    /// A null message is passed through unchanged; the base exception decides what text to show
    /// when none is given.
    /// </summary>
    internal ImagingException(ImagingError error, string? message)
        : this(error, message, null)
    {
    }

    /// <summary>
    /// Lets a native failure keep the exception that first reported it while still being classed by
    /// its own error code.
    /// </summary>
    internal ImagingException(ImagingError error, Exception? innerException)
        : this(error, null, innerException)
    {
    }

    /// <summary>
    /// The code is stored only as the HResult, cast to int; Error casts it back, so ImagingError
    /// must keep fitting in an int for the two casts to round-trip. Internal access means only this
    /// assembly can pick the code, and each subclass fixes its own.
    /// </summary>
    internal ImagingException(ImagingError error, string? message, Exception? innerException)
        : base(message, innerException, (int)error)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    protected ImagingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a lock is already active on an image.
/// </summary>
/// <remarks>
/// Only one lock can be active at a time on a given image.
/// </remarks>
[Serializable]
public class AlreadyLockedException
    : ImagingException
{
    /// <summary>
    /// Each constructor in this class passes AlreadyLocked, so callers cannot build one that
    /// carries a different code; catching by type and checking Error always agree.
    /// </summary>
    public AlreadyLockedException()
        : base(ImagingError.AlreadyLocked)
    {
    }

    /// <summary>
    /// The message is only text; the code stays AlreadyLocked whatever the message says.
    /// </summary>
    public AlreadyLockedException(string message)
        : base(ImagingError.AlreadyLocked, message)
    {
    }

    /// <summary>
    /// Use when a lower-level failure should stay visible through InnerException.
    /// </summary>
    public AlreadyLockedException(Exception innerException)
        : base(ImagingError.AlreadyLocked, innerException)
    {
    }

    /// <summary>
    /// Carries both a message and the cause; the code is still fixed to AlreadyLocked.
    /// </summary>
    public AlreadyLockedException(string message, Exception innerException)
        : base(ImagingError.AlreadyLocked, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Needed so the type can be rebuilt from serialized data; without it deserialization of this
    /// exact type fails.
    /// </summary>
    protected AlreadyLockedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when an invalid metadata header is found during decoding.
/// </summary>
/// <remarks>
/// The metadata header is checked for basic sanity during decoding,
///  including checking of the GUID vendor identifier, and the binary
///  header information.
/// </remarks>
[Serializable]
public class BadHeaderException
    : ImagingException
{
    /// <summary>
    /// Every constructor in this class pins the code to BadHeader, so Error and the type always
    /// match.
    /// </summary>
    public BadHeaderException()
        : base(ImagingError.BadHeader)
    {
    }

    public BadHeaderException(string message)
        : base(ImagingError.BadHeader, message)
    {
    }

    public BadHeaderException(Exception innerException)
        : base(ImagingError.BadHeader, innerException)
    {
    }

    public BadHeaderException(string message, Exception innerException)
        : base(ImagingError.BadHeader, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the BadHeader code coming back through the
    /// restored HResult.
    /// </summary>
    protected BadHeaderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when an invalid or corrupt image is found.
/// </summary>
/// <remarks>
/// This exception indicates a generalized failure to find or load an image.
/// Typically this is thrown only when metadata is missing, or a corrupt image
///  format is encountered.
/// </remarks>
[Serializable]
public class BadImageException
    : ImagingException
{
    /// <summary>
    /// BadImage is the general decode failure; every constructor here fixes that code.
    /// </summary>
    public BadImageException()
        : base(ImagingError.BadImage)
    {
    }

    public BadImageException(string message)
        : base(ImagingError.BadImage, message)
    {
    }

    public BadImageException(Exception innerException)
        : base(ImagingError.BadImage, innerException)
    {
    }
    /// <summary>
    /// Pairs a message with the underlying cause; the code is still BadImage.
    /// </summary>
    public BadImageException(string message, Exception innerException)
        : base(ImagingError.BadImage, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected BadImageException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when an invalid metadata header is found during encoding.
/// </summary>
/// <remarks>
/// The metadata header is checked for basic sanity during encoding,
///  but the format of the metadata is the responsibility of the
///  metadata handler.
/// </remarks>
[Serializable]
public class BadMetadataHeaderException
    : ImagingException
{
    /// <summary>
    /// Raised on the encoding side, unlike BadHeaderException, which covers decoding; every
    /// constructor fixes the BadMetadataHeader code.
    /// </summary>
    public BadMetadataHeaderException()
        : base(ImagingError.BadMetadataHeader)
    {
    }

    public BadMetadataHeaderException(string message)
        : base(ImagingError.BadMetadataHeader, message)
    {
    }

    public BadMetadataHeaderException(Exception innerException)
        : base(ImagingError.BadMetadataHeader, innerException)
    {
    }

    public BadMetadataHeaderException(string message, Exception innerException)
        : base(ImagingError.BadMetadataHeader, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected BadMetadataHeaderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when bad stream data is encountered.
/// </summary>
[Serializable]
public class BadStreamDataException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the BadStreamData code.
    /// </summary>
    public BadStreamDataException()
        : base(ImagingError.BadStreamData)
    {
    }

    public BadStreamDataException(string message)
        : base(ImagingError.BadStreamData, message)
    {
    }

    public BadStreamDataException(Exception innerException)
        : base(ImagingError.BadStreamData, innerException)
    {
    }

    public BadStreamDataException(string message, Exception innerException)
        : base(ImagingError.BadStreamData, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected BadStreamDataException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a thumbnail is not present in an image.
/// </summary>
[Serializable]
public class CodecNoThumbnailException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the CodecNoThumbnail code; callers can catch this type to treat a
    /// missing thumbnail apart from a corrupt image.
    /// </summary>
    public CodecNoThumbnailException()
        : base(ImagingError.CodecNoThumbnail)
    {
    }

    public CodecNoThumbnailException(string message)
        : base(ImagingError.CodecNoThumbnail, message)
    {
    }

    public CodecNoThumbnailException(Exception innerException)
        : base(ImagingError.CodecNoThumbnail, innerException)
    {
    }

    public CodecNoThumbnailException(string message, Exception innerException)
        : base(ImagingError.CodecNoThumbnail, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected CodecNoThumbnailException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a codec is already present where there shouldn't be one already present.
/// </summary>
[Serializable]
public class CodecPresentException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the CodecPresent code.
    /// </summary>
    public CodecPresentException()
        : base(ImagingError.CodecPresent)
    {
    }

    public CodecPresentException(string message)
        : base(ImagingError.CodecPresent, message)
    {
    }

    public CodecPresentException(Exception innerException)
        : base(ImagingError.CodecPresent, innerException)
    {
    }

    public CodecPresentException(string message, Exception innerException)
        : base(ImagingError.CodecPresent, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected CodecPresentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when an operation on a codec encounters more scanlines
///  than are present in the codec.
/// </summary>
[Serializable]
public class CodecTooManyScanlinesException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the CodecTooManyScanlines code.
    /// </summary>
    public CodecTooManyScanlinesException()
        : base(ImagingError.CodecTooManyScanlines)
    {
    }

    public CodecTooManyScanlinesException(string message)
        : base(ImagingError.CodecTooManyScanlines, message)
    {
    }

    public CodecTooManyScanlinesException(Exception innerException)
        : base(ImagingError.CodecTooManyScanlines, innerException)
    {
    }

    public CodecTooManyScanlinesException(string message, Exception innerException)
        : base(ImagingError.CodecTooManyScanlines, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected CodecTooManyScanlinesException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception thrown when the object initialization fails.
/// </summary>
[Serializable]
public class ComponentInitializeFailureException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the ComponentInitializeFailure code; pass the cause as
    /// innerException so the original failure stays visible.
    /// </summary>
    public ComponentInitializeFailureException()
        : base(ImagingError.ComponentInitializeFailure)
    {
    }

    public ComponentInitializeFailureException(string message)
        : base(ImagingError.ComponentInitializeFailure, message)
    {
    }

    public ComponentInitializeFailureException(Exception innerException)
        : base(ImagingError.ComponentInitializeFailure, innerException)
    {
    }

    public ComponentInitializeFailureException(string message, Exception innerException)
        : base(ImagingError.ComponentInitializeFailure, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected ComponentInitializeFailureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when an expected component is not found.
/// </summary>
[Serializable]
public class ComponentNotFoundException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the ComponentNotFound code.
    /// </summary>
    public ComponentNotFoundException()
        : base(ImagingError.ComponentNotFound)
    {
    }

    public ComponentNotFoundException(string message)
        : base(ImagingError.ComponentNotFound, message)
    {
    }

    public ComponentNotFoundException(Exception innerException)
        : base(ImagingError.ComponentNotFound, innerException)
    {
    }

    public ComponentNotFoundException(string message, Exception innerException)
        : base(ImagingError.ComponentNotFound, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected ComponentNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a metadata value is set more than once.
/// </summary>
/// <remarks>
/// Metadata encoding doesn't allow for duplicated values. To help avoid this,
///  it is an error to set a metadata value more than once.
/// </remarks>
[Serializable]
public class DuplicateMetadataPresentException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the DuplicateMetadataPresent code; a second set of the same value is
    /// rejected rather than overwritten.
    /// </summary>
    public DuplicateMetadataPresentException()
        : base(ImagingError.DuplicateMetadataPresent)
    {
    }

    public DuplicateMetadataPresentException(string message)
        : base(ImagingError.DuplicateMetadataPresent, message)
    {
    }

    public DuplicateMetadataPresentException(Exception innerException)
        : base(ImagingError.DuplicateMetadataPresent, innerException)
    {
    }

    public DuplicateMetadataPresentException(string message, Exception innerException)
        : base(ImagingError.DuplicateMetadataPresent, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected DuplicateMetadataPresentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a requested frame is not present.
/// </summary>
[Serializable]
public class FrameMissingException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the FrameMissing code.
    /// </summary>
    public FrameMissingException()
        : base(ImagingError.FrameMissing)
    {
    }

    public FrameMissingException(string message)
        : base(ImagingError.FrameMissing, message)
    {
    }

    public FrameMissingException(Exception innerException)
        : base(ImagingError.FrameMissing, innerException)
    {
    }

    public FrameMissingException(string message, Exception innerException)
        : base(ImagingError.FrameMissing, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected FrameMissingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a requested image width or height is outside the supported codec range.
/// </summary>
[Serializable]
public class ImageSizeOutOfRangeException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the ImageSizeOutOfRange code, which covers either dimension being
    /// out of range.
    /// </summary>
    public ImageSizeOutOfRangeException()
        : base(ImagingError.ImageSizeOutOfRange)
    {
    }

    public ImageSizeOutOfRangeException(string message)
        : base(ImagingError.ImageSizeOutOfRange, message)
    {
    }

    public ImageSizeOutOfRangeException(Exception innerException)
        : base(ImagingError.ImageSizeOutOfRange, innerException)
    {
    }

    public ImageSizeOutOfRangeException(string message, Exception innerException)
        : base(ImagingError.ImageSizeOutOfRange, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected ImageSizeOutOfRangeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when the buffer pointer passed is null, or the cbBufferSize parameter
///  is too small.
/// </summary>
[Serializable]
public class InsufficientBufferException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the InsufficientBuffer code, used both for a null buffer and for one
    /// that is too small.
    /// </summary>
    public InsufficientBufferException()
        : base(ImagingError.InsufficientBuffer)
    {
    }

    public InsufficientBufferException(string message)
        : base(ImagingError.InsufficientBuffer, message)
    {
    }

    public InsufficientBufferException(Exception innerException)
        : base(ImagingError.InsufficientBuffer, innerException)
    {
    }

    public InsufficientBufferException(string message, Exception innerException)
        : base(ImagingError.InsufficientBuffer, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected InsufficientBufferException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a general method error occurs.
/// </summary>
[Serializable]
public class InternalErrorException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the InternalError code, the catch-all for failures with no more
    /// specific code.
    /// </summary>
    public InternalErrorException()
        : base(ImagingError.InternalError)
    {
    }

    public InternalErrorException(string message)
        : base(ImagingError.InternalError, message)
    {
    }

    public InternalErrorException(Exception innerException)
        : base(ImagingError.InternalError, innerException)
    {
    }

    public InternalErrorException(string message, Exception innerException)
        : base(ImagingError.InternalError, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected InternalErrorException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a metadata query expression contains an invalid character.
/// </summary>
/// <remarks>
/// Metadata queries can be constructed in a conditional form, and if an invalid
///  character is encountered in the conditional within the query string then this exception
///  is thrown.
/// </remarks>
[Serializable]
public class InvalidQueryCharacterException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the InvalidQueryCharacter code; InvalidQueryRequestException covers
    /// a query that is wrong as a whole.
    /// </summary>
    public InvalidQueryCharacterException()
        : base(ImagingError.InvalidQueryCharacter)
    {
    }

    public InvalidQueryCharacterException(string message)
        : base(ImagingError.InvalidQueryCharacter, message)
    {
    }

    public InvalidQueryCharacterException(Exception innerException)
        : base(ImagingError.InvalidQueryCharacter, innerException)
    {
    }

    public InvalidQueryCharacterException(string message, Exception innerException)
        : base(ImagingError.InvalidQueryCharacter, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected InvalidQueryCharacterException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a requested query is invalid.
/// </summary>
[Serializable]
public class InvalidQueryRequestException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the InvalidQueryRequest code.
    /// </summary>
    public InvalidQueryRequestException()
        : base(ImagingError.InvalidQueryRequest)
    {
    }

    public InvalidQueryRequestException(string message)
        : base(ImagingError.InvalidQueryRequest, message)
    {
    }

    public InvalidQueryRequestException(Exception innerException)
        : base(ImagingError.InvalidQueryRequest, innerException)
    {
    }

    public InvalidQueryRequestException(string message, Exception innerException)
        : base(ImagingError.InvalidQueryRequest, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected InvalidQueryRequestException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when information in the registry or autogenerated information
///  is not correct.
/// </summary>
[Serializable]
public class InvalidRegistrationException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the InvalidRegistration code.
    /// </summary>
    public InvalidRegistrationException()
        : base(ImagingError.InvalidRegistration)
    {
    }

    public InvalidRegistrationException(string message)
        : base(ImagingError.InvalidRegistration, message)
    {
    }

    public InvalidRegistrationException(Exception innerException)
        : base(ImagingError.InvalidRegistration, innerException)
    {
    }

    public InvalidRegistrationException(string message, Exception innerException)
        : base(ImagingError.InvalidRegistration, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected InvalidRegistrationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when an object that has not been initialized is encountered.
/// </summary>
[Serializable]
public class NotInitializedException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the NotInitialized code.
    /// </summary>
    public NotInitializedException()
        : base(ImagingError.NotInitialized)
    {
    }

    public NotInitializedException(string message)
        : base(ImagingError.NotInitialized, message)
    {
    }

    public NotInitializedException(Exception innerException)
        : base(ImagingError.NotInitialized, innerException)
    {
    }

    public NotInitializedException(string message, Exception innerException)
        : base(ImagingError.NotInitialized, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected NotInitializedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a palette could not be found.
/// </summary>
[Serializable]
public class PaletteUnavailableException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the PaletteUnavailable code.
    /// </summary>
    public PaletteUnavailableException()
        : base(ImagingError.PaletteUnavailable)
    {
    }

    public PaletteUnavailableException(string message)
        : base(ImagingError.PaletteUnavailable, message)
    {
    }

    public PaletteUnavailableException(Exception innerException)
        : base(ImagingError.PaletteUnavailable, innerException)
    {
    }

    public PaletteUnavailableException(string message, Exception innerException)
        : base(ImagingError.PaletteUnavailable, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected PaletteUnavailableException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when a requested metadata property could not be found.
/// </summary>
[Serializable]
public class PropertyNotFoundException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the PropertyNotFound code, meaning the property is absent;
    /// PropertyNotSupportedException means the handler cannot deal with it at all.
    /// </summary>
    public PropertyNotFoundException()
        : base(ImagingError.PropertyNotFound)
    {
    }

    public PropertyNotFoundException(string message)
        : base(ImagingError.PropertyNotFound, message)
    {
    }

    public PropertyNotFoundException(Exception innerException)
        : base(ImagingError.PropertyNotFound, innerException)
    {
    }

    public PropertyNotFoundException(string message, Exception innerException)
        : base(ImagingError.PropertyNotFound, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected PropertyNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when the metadata handler doesn't support the requested metadata property.
/// </summary>
[Serializable]
public class PropertyNotSupportedException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the PropertyNotSupported code.
    /// </summary>
    public PropertyNotSupportedException()
        : base(ImagingError.PropertyNotSupported)
    {
    }

    public PropertyNotSupportedException(string message)
        : base(ImagingError.PropertyNotSupported, message)
    {
    }

    public PropertyNotSupportedException(Exception innerException)
        : base(ImagingError.PropertyNotSupported, innerException)
    {
    }

    public PropertyNotSupportedException(string message, Exception innerException)
        : base(ImagingError.PropertyNotSupported, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected PropertyNotSupportedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}

/// <summary>
/// The exception that is thrown when the metadata size is larger than a predefined size limit.
/// </summary>
/// <remarks>
/// For JPEG and PNG, the two common container formats,
///  the maximum metadata size is about 65,500 bytes. Operations that could
///  generate metadata that has more than 65,500 bytes return this error
///  to support interop. This makes that metadata unencodable, and ensures that
///  non-conforming images aren't created. Limiting these values also helps
///  avoid use of this type of API to abuse system performance.
/// </remarks>
[Serializable]
public class PropertySizeException
    : ImagingException
{
    /// <summary>
    /// Every constructor fixes the PropertySize code; for example, a metadata block of 70,000 bytes
    /// exceeds the roughly 65,500-byte limit described above.
    /// </summary>
    public PropertySizeException()
        : base(ImagingError.PropertySize)
    {
    }

    public PropertySizeException(string message)
        : base(ImagingError.PropertySize, message)
    {
    }

    public PropertySizeException(Exception innerException)
        : base(ImagingError.PropertySize, innerException)
    {
    }

    public PropertySizeException(string message, Exception innerException)
        : base(ImagingError.PropertySize, message, innerException)
    {
    }

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    /// <summary>
    /// Rebuilds the exception from serialized data, with the code restored through HResult.
    /// </summary>
    protected PropertySizeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete
}
