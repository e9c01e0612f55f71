namespace PaintDotNet.Clipboard;

/// <summary>
/// The clipboard's predefined formats (the CF_ constants of the system), by the IDs the
/// clipboard lists them under; registered formats get IDs of their own at run time
/// (<see cref="IClipboardTransaction.RegisterNativeFormat"/>).
/// </summary>
internal enum NativeDataFormats : uint
{
    CF_TEXT = 1,
    CF_BITMAP = 2,
    CF_METAFILEPICT = 3,
    CF_SYLK = 4,
    CF_DIF = 5,
    CF_TIFF = 6,
    CF_OEMTEXT = 7,
    CF_DIB = 8,
    CF_PALETTE = 9,
    CF_PENDATA = 10,
    CF_RIFF = 11,
    CF_WAVE = 12,
    CF_UNICODETEXT = 13,
    CF_ENHMETAFILE = 14,
    CF_HDROP = 15,
    CF_LOCALE = 16,
    CF_DIBV5 = 17,
}
