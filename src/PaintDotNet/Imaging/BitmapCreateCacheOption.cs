namespace PaintDotNet.Imaging;

/// <summary>
/// Whether a bitmap made from a source keeps its own copy of the pixels; values equal the native WICBitmapCreateCacheOption.
/// </summary>
public enum BitmapCreateCacheOption
{
    NoCache = 0,
    CacheOnDemand = 1,
    CacheOnLoad = 2,
}
