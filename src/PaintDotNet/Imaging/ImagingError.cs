/*
 * Names the imaging failure HRESULTs so that callers can match an exception's HResult against a
 * named value. The values are fixed by the platform and cannot be renumbered. They are not
 * contiguous, so code must never walk them as a range.
 */
namespace PaintDotNet.Imaging;

/// <summary>
/// The errors the Windows imaging component reports (the WINCODEC_ERR_* codes of winerror.h), as
/// HRESULT values; each typed ImagingException carries one of them as its HResult.
/// </summary>
public enum ImagingError
{
    /// <summary>
    /// The unchecked cast is needed because each hex literal has the high (failure) bit set, which
    /// makes it a uint above int.MaxValue. The cast keeps the same 32 bits as a negative int, in
    /// the form HResult holds them.
    /// </summary>
    WrongState = unchecked((int)0x88982F04),
    ValueOutOfRange = unchecked((int)0x88982F05),
    UnknownImageFormat = unchecked((int)0x88982F07),
    UnsupportedVersion = unchecked((int)0x88982F0B),
    NotInitialized = unchecked((int)0x88982F0C),
    AlreadyLocked = unchecked((int)0x88982F0D),
    PropertyNotFound = unchecked((int)0x88982F40),
    PropertyNotSupported = unchecked((int)0x88982F41),
    PropertySize = unchecked((int)0x88982F42),
    CodecPresent = unchecked((int)0x88982F43),
    CodecNoThumbnail = unchecked((int)0x88982F44),
    PaletteUnavailable = unchecked((int)0x88982F45),
    CodecTooManyScanlines = unchecked((int)0x88982F46),
    InternalError = unchecked((int)0x88982F48),
    SourceRectDoesNotMatchDimensions = unchecked((int)0x88982F49),
    ComponentNotFound = unchecked((int)0x88982F50),
    ImageSizeOutOfRange = unchecked((int)0x88982F51),
    TooMuchMetadata = unchecked((int)0x88982F52),
    BadImage = unchecked((int)0x88982F60),
    BadHeader = unchecked((int)0x88982F61),
    FrameMissing = unchecked((int)0x88982F62),
    BadMetadataHeader = unchecked((int)0x88982F63),
    BadStreamData = unchecked((int)0x88982F70),
    StreamWrite = unchecked((int)0x88982F71),
    StreamRead = unchecked((int)0x88982F72),
    StreamNotAvailable = unchecked((int)0x88982F73),
    UnsupportedPixelFormat = unchecked((int)0x88982F80),
    UnsupportedOperation = unchecked((int)0x88982F81),
    InvalidRegistration = unchecked((int)0x88982F8A),
    ComponentInitializeFailure = unchecked((int)0x88982F8B),
    InsufficientBuffer = unchecked((int)0x88982F8C),
    DuplicateMetadataPresent = unchecked((int)0x88982F8D),
    PropertyUnexpectedType = unchecked((int)0x88982F8E),
    UnexpectedSize = unchecked((int)0x88982F8F),
    InvalidQueryRequest = unchecked((int)0x88982F90),
    UnexpectedMetadataType = unchecked((int)0x88982F91),
    RequestOnlyValidAtMetadataRoot = unchecked((int)0x88982F92),
    InvalidQueryCharacter = unchecked((int)0x88982F93),
    Win32Error = unchecked((int)0x88982F94),
    UnsupportedToneMapping = unchecked((int)0x88982F97),

    // Other names the callers give the same codes.
    BitmapAlreadyLocked = AlreadyLocked,
    /// <summary>
    /// Both aliases share their value with another member, so ToString or Enum.GetName on that
    /// value may return either name. A switch also cannot have case labels for both names of one
    /// value.
    /// </summary>
    UnsupportedSdkVersion = UnsupportedVersion,
}
