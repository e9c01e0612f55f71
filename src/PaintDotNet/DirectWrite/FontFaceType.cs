namespace PaintDotNet.DirectWrite;

/// <summary>
/// The file format of a font face; values equal the native DWRITE_FONT_FACE_TYPE.
/// </summary>
public enum FontFaceType
{
    Cff = 0,
    TrueType = 1,
    OpenTypeCollection = 2,
    TrueTypeCollection = 2,
    Type1 = 3,
    Vector = 4,
    Bitmap = 5,
    Unknown = 6,
    RawCff = 7,
}
