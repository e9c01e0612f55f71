using System.IO;
using System.Linq;
using PaintDotNet.Imaging;
using ExifBlobDecoder = PaintDotNet.Imaging.ExifBlobDecoder;
using ExifBlobEncoder = PaintDotNet.Imaging.ExifBlobEncoder;
using Xunit;

namespace Editor.Tests;

// The EXIF blob of a PNG's eXIf chunk as the encoder writes it: little-endian, the main directory
// first, the sub-directories reached through pointer entries that the encoder adds itself.
public class ExifBlobEncoderTests
{
    [Fact]
    public void EncodedBlobDecodesToTheSameItemsInEverySection()
    {
        ExifPropertyItem[] items =
        [
            new(ExifSection.Image, 0x0112, new ExifValue(ExifValueType.Short, new byte[] { 0x06, 0x00 })),
            new(ExifSection.Image, 0x010E, new ExifValue(ExifValueType.Ascii, "a photo\0"u8.ToArray())),
            new(ExifSection.Photo, 0x829A, new ExifValue(ExifValueType.Rational, new byte[] { 0x01, 0, 0, 0, 0xFA, 0, 0, 0 })),
            new(ExifSection.Gps, 0x0000, new ExifValue(ExifValueType.Byte, new byte[] { 2, 3, 0, 0 })),
            new(ExifSection.Interop, 0x0001, new ExifValue(ExifValueType.Ascii, "R98\0"u8.ToArray())),
        ];

        byte[] blob = new ExifBlobEncoder(items).Encode();

        Assert.Equal(new byte[] { (byte)'I', (byte)'I', 0x2A, 0x00, 0x08, 0x00, 0x00, 0x00 }, blob.Take(8).ToArray());
        var decoded = ExifBlobDecoder.Decode(new MemoryStream(blob));
        Assert.Equal(items.OrderBy(i => i.Path).ToArray(), decoded.OrderBy(i => i.Path).ToArray());
    }

    [Fact]
    public void PointerItemsAreWrittenByTheEncoderOnlyWhereASubDirectoryHasItems()
    {
        ExifPropertyItem[] items =
        [
            new(ExifSection.Image, 0x0112, new ExifValue(ExifValueType.Short, new byte[] { 0x01, 0x00 })),
            new(ExifSection.Image, 0x8769, new ExifValue(ExifValueType.Long, new byte[] { 0xFF, 0xFF, 0, 0 })),
        ];

        byte[] blob = new ExifBlobEncoder(items).Encode();

        // Header, one-entry IFD0 and its next-directory field; the stale pointer is gone.
        Assert.Equal(8 + 2 + 12 + 4, blob.Length);
        var decoded = ExifBlobDecoder.Decode(new MemoryStream(blob));
        Assert.Equal(0x0112, Assert.Single(decoded).Path.TagID);
    }
}
