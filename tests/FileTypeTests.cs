using PaintDotNet.ComponentModel;
using PaintDotNet.FileTypes;
using PaintDotNet.Imaging;
using Xunit;

namespace Editor.Tests;

// The save-then-load round trips of the codecs are in FileTypeRoundTripTests.cs; these are rules
// that documents rest on: the layer list's ownership of its layers and the order of the
// keys of the EXIF metadata section, and the text form in which the property bags keep a file type's
// enum options.
public class FileTypeTests
{
    private sealed class Item : RefTrackedObject
    {
    }

    private sealed class ItemList : ObjectRefListBase
    {
    }

    [Fact]
    public void LayerListHoldsItsOwnReferenceToEachItem()
    {
        var kept = new Item();
        var removed = new Item();
        var list = new ItemList();
        list.Add(kept);
        list.Add(removed);

        // A loader disposes its own reference once the layer is added: the list's keeps it alive.
        kept.Dispose();
        removed.Dispose();
        Assert.False(kept.IsDisposed);
        Assert.False(removed.IsDisposed);
        Assert.Equal(1, list.IndexOf(removed));

        // Removing an item releases the list's reference, which was the last one.
        Assert.True(list.Remove(removed));
        Assert.True(removed.IsDisposed);
        Assert.Equal(1, list.Count);

        // So does disposing the list.
        list.Dispose();
        Assert.True(kept.IsDisposed);
    }

    [Fact]
    public void ExifPathsSortBySectionThenTag()
    {
        var imageWidth = new ExifPropertyPath(ExifSection.Image, 0x0100);
        var imageHeight = new ExifPropertyPath(ExifSection.Image, 0x0101);
        var photoExposure = new ExifPropertyPath(ExifSection.Photo, 0x829A);

        Assert.True(imageWidth < imageHeight);
        // The section decides before the tag, even where the tag is smaller.
        Assert.True(imageHeight < photoExposure);
        Assert.True(new ExifPropertyPath(ExifSection.Photo, 0x0001) > new ExifPropertyPath(ExifSection.Image, 0xFFFF));
        Assert.Equal(0, imageWidth.CompareTo(new ExifPropertyPath(ExifSection.Image, 0x0100)));

        // Through the untyped interface: after null, and not comparable with another type.
        IComparable untyped = imageWidth;
        Assert.True(untyped.CompareTo(null) > 0);
        Assert.Throws<ArgumentException>(() => untyped.CompareTo("Image/0x0100"));
    }

    [Fact]
    public void EnumOptionsReadBackFromThePropertyBag()
    {
        // A file type's enum option is kept as text under a key that ignores case.
        var bag = new FileTypePropertyBag();
        bag.SetItem("Sharing", FileShare.ReadWrite);
        Assert.Equal("ReadWrite", bag["sharing"]);
        Assert.Equal(FileShare.ReadWrite, bag.GetValue("SHARING", FileShare.None));

        // A missing key or text that names no value gives the default.
        bag["Other"] = "Sideways";
        Assert.Equal(FileShare.Delete, bag.GetValue("Other", FileShare.Delete));
        Assert.Equal(FileShare.None, bag.GetValue("Missing", FileShare.None));
        Assert.Equal(FileShare.Write, ParsableEnum<FileShare>.Parse("2", null).Value);
    }

    // A property bag over a dictionary, as the imaging factory's encoder options are.
    private sealed class DictionaryPropertyBag : RefTrackedObject, IPropertyBag2
    {
        private readonly Dictionary<string, object?> values = new();

        public int Count => values.Count;

        public string? GetName(int index) => values.Keys.ElementAt(index);

        public object? GetValue(string name) => values.GetValueOrDefault(name);

        public void Set(string name, object? value) => values[name] = value;
    }

    [Fact]
    public void AnEncoderOptionIsReadBackInItsOwnType()
    {
        // The PNG filter is kept in the bag as a byte.
        IPropertyBag2 bag = new DictionaryPropertyBag();
        bag.Set(PngEncoderOptions.FilterOption, PngFilterOption.Paeth);
        Assert.Equal((byte)5, bag.GetValue(PngEncoderOptions.FilterOption.Name));
        Assert.Equal(PngFilterOption.Paeth, bag.GetValue(PngEncoderOptions.FilterOption));
    }
}
