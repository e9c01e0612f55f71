/*
 * Color context identified by an Exif color space value instead of profile bytes.
 */
namespace PaintDotNet.Imaging;

public interface IExifColorSpaceColorContext
    : IColorContext
{
    ExifColorSpace ExifColorSpace { get; }
}
