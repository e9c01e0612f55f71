/*
 * Lists DirectWrite failure codes as HRESULT values. Each entry tagged with ExceptionMapping names
 * the exception type that stands for its code, and Ok is tagged with no type at all. The codes run
 * consecutively from FileFormat to TooManyFontDownloads.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// The errors DirectWrite reports (the DWRITE_E_* codes of winerror.h), as HRESULT values; each typed
/// <see cref="DirectWriteException"/> carries one of them as its HResult.
/// </summary>
public enum DirectWriteError
{
    /// <summary>
    /// Zero maps to no exception type, so a success code never produces an exception.
    /// </summary>
    [ExceptionMapping(null)] Ok = 0,

    /// <summary>
    /// unchecked is needed because the literal's high bit is set, which puts it above int.MaxValue.
    /// The cast keeps the bit pattern as a negative int, matching HResult.
    /// </summary>
    FileFormat = unchecked((int)0x88985000),

    [ExceptionMapping(typeof(UnexpectedDirectWriteException))] Unexpected = unchecked((int)0x88985001),

    [ExceptionMapping(typeof(NoFontException))] NoFont = unchecked((int)0x88985002),

    FileNotFound = unchecked((int)0x88985003),

    FileAccess = unchecked((int)0x88985004),

    FontCollectionObsolete = unchecked((int)0x88985005),

    AlreadyRegistered = unchecked((int)0x88985006),

    CacheFormat = unchecked((int)0x88985007),

    CacheVersion = unchecked((int)0x88985008),

    UnsupportedOperation = unchecked((int)0x88985009),

    [ExceptionMapping(typeof(TextRendererIncompatibleException))] TextRendererIncompatible = unchecked((int)0x8898500A),

    FlowDirectionConflicts = unchecked((int)0x8898500B),

    [ExceptionMapping(typeof(NoColorException))] NoColor = unchecked((int)0x8898500C),

    [ExceptionMapping(typeof(RemoteFontException))] RemoteFont = unchecked((int)0x8898500D),

    DownloadCancelled = unchecked((int)0x8898500E),

    DownloadFailed = unchecked((int)0x8898500F),

    [ExceptionMapping(typeof(TooManyFontDownloadsException))] TooManyFontDownloads = unchecked((int)0x88985010),
}
