namespace PaintDotNet.DirectWrite;

/// <summary>
/// What analyzing a font file found: whether the system can use it, the file's and the faces'
/// formats, and how many faces it holds (more than one only for a collection).
/// </summary>
internal readonly struct FontFileAnalysis
{
    public bool IsSupportedFontType { get; }

    /// <summary>The native DWRITE_FONT_FILE_TYPE of the file.</summary>
    public int FontFileType { get; }

    public FontFaceType FontFaceType { get; }

    public int NumberOfFaces { get; }

    public FontFileAnalysis(bool isSupportedFontType, int fontFileType, FontFaceType fontFaceType, int numberOfFaces)
    {
        IsSupportedFontType = isSupportedFontType;
        FontFileType = fontFileType;
        FontFaceType = fontFaceType;
        NumberOfFaces = numberOfFaces;
    }
}
