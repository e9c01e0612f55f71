namespace PaintDotNet.Native.LibJpeg;

/// <summary>
/// What jpeg_read_header returns, as libjpeg's values: JPEG_SUSPENDED, JPEG_HEADER_OK,
/// JPEG_HEADER_TABLES_ONLY (an abbreviated stream holding only tables).
/// </summary>
internal enum LibJpegReadHeaderResult
{
    Suspended = 0,
    HeaderOk = 1,
    HeaderTablesOnly = 2
}
