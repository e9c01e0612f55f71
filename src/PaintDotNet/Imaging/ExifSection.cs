namespace PaintDotNet.Imaging;

/// <summary>
/// The directory (IFD) of an EXIF block that a tag belongs to. A sub-directory's value is the tag
/// that points to it, which the metadata writers use as its query path ("/{ushort=34665}").
/// </summary>
public enum ExifSection
{
    /// <summary>Not one of the known directories.</summary>
    Unknown = 0,

    /// <summary>The main directory (IFD0), which describes the image.</summary>
    Image = 1,

    /// <summary>The older name of <see cref="Image"/> (IFD0, the main image directory).</summary>
    Main = Image,

    /// <summary>Other older names of <see cref="Image"/>.</summary>
    Root = Image,
    Ifd = Image,
    ImageFileDirectory = Image,

    /// <summary>The EXIF sub-directory, which describes how the photo was taken.</summary>
    Photo = 34665,

    /// <summary>The older name of <see cref="Photo"/>.</summary>
    ExifIfd = Photo,

    /// <summary>The GPS sub-directory.</summary>
    GpsInfo = 34853,

    /// <summary>Older names of <see cref="GpsInfo"/>.</summary>
    Gps = GpsInfo,
    GpsIfd = GpsInfo,

    /// <summary>The interoperability sub-directory.</summary>
    Interop = 40965,

    /// <summary>Older names of <see cref="Interop"/>.</summary>
    InteropIfd = Interop,
    Interoperability = Interop
}
