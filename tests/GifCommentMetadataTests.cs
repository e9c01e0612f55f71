using PaintDotNet.Imaging;
using Xunit;
using DataVariantHelpers = PaintDotNet.Data.VariantHelpers;

namespace Editor.Tests;

// A GIF comment goes through the metadata layer as an Exif UserComment: the GIF Exif decoder reads
// the comment's text entry (a string or a char array), stores it as UTF-8 under UserComment, and
// the GIF Exif encoder turns the item back into the char array of the comment it writes.
public class GifCommentMetadataTests
{
    [Fact]
    public void CommentBecomesAUserCommentItemAndComesBackAsTheSameText()
    {
        object textEntry = "Grain size 7 µm, ±0.5".ToCharArray();

        Assert.True(DataVariantHelpers.TryAsOrToString(textEntry, out string? text));
        ExifPropertyItem item = new ExifPropertyItem(ExifPropertyKeys.Photo.UserComment.Path, ExifConverter.EncodeUtf8(text));
        Assert.Equal(ExifValueType.Ascii, item.Value.Type);

        Assert.True(ExifConverter.TryDecodeToVariant(item.Value, out object? variant));
        Assert.True(DataVariantHelpers.TryAsOrToCharArray(variant, out char[]? chars));
        Assert.Equal("Grain size 7 µm, ±0.5", new string(chars));

        // Anything but text is not a comment.
        Assert.False(DataVariantHelpers.TryAsOrToCharArray(42, out _));
    }
}
