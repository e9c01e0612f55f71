using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Reads the small preview image that a file holds, where it has one.
/// </summary>
internal interface IFileTypeThumbnailLoader
    : IObjectRef
{
    IIccBitmapSource? TryLoadThumbnail(Stream stream);
}
