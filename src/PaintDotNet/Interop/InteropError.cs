namespace PaintDotNet.Interop
{
    /// <summary>
    /// The general failures an interop call reports, as HRESULT values (Win32 errors in their
    /// HRESULT_FROM_WIN32 form); each typed InteropException carries one of them as its HResult.
    /// </summary>
    public enum InteropError
    {
        /// <summary>E_FAIL.</summary>
        Fail = unchecked((int)0x80004005),

        /// <summary>E_UNEXPECTED.</summary>
        UnexpectedFailure = unchecked((int)0x8000FFFF),

        /// <summary>ERROR_INVALID_HANDLE (6), which is also E_HANDLE.</summary>
        InvalidHandle = unchecked((int)0x80070006),

        /// <summary>ERROR_INSUFFICIENT_BUFFER (122).</summary>
        InsufficientBuffer = unchecked((int)0x8007007A),

        /// <summary>ERROR_ELEVATION_REQUIRED (740).</summary>
        ElevationRequired = unchecked((int)0x800702E4),

        /// <summary>ERROR_NOT_FOUND (1168).</summary>
        ElementNotFound = unchecked((int)0x80070490),

        /// <summary>ERROR_INVALID_WINDOW_HANDLE (1400).</summary>
        InvalidWindowHandle = unchecked((int)0x80070578),
    }
}
