namespace PaintDotNet.Imaging;

/// <summary>
/// When a decoder reads an image's metadata; values equal the native WICDecodeOptions.
/// None is the same as MetadataCacheOnDemand: metadata is read when it is first asked for.
/// </summary>
public enum BitmapDecodeOptions
{
    None = 0,
    MetadataCacheOnDemand = 0,
    MetadataCacheOnLoad = 1,
}
