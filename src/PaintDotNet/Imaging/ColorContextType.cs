namespace PaintDotNet.Imaging;

/// <summary>
/// What a colour context holds; the values are those of the imaging factory's own context type,
/// so a native value converts by a cast. The callers name the two kinds in several words, so each
/// word stands here as an alias.
/// </summary>
public enum ColorContextType
{
    Uninitialized = 0,

    /// <summary>An ICC profile.</summary>
    Profile = 1,
    Icc = Profile,
    ICC = Profile,

    /// <summary>An EXIF colour space (see IColorContext.ExifColorSpace).</summary>
    ExifColorSpace = 2,
    Exif = ExifColorSpace,
    ExifEmbedded = ExifColorSpace,
}
