/*
 * Saves small documents into a memory stream and loads them back, for the program's layered format
 * and for TGA. The tests then compare size, layer properties and single pixels, each read through
 * a one-pixel lock. They also check that foreign, truncated or overrunning input throws. Built-in
 * file types that cannot start must be reported instead of made. Plugins must reach the file types
 * through the older service, as classic adapters whose saved output the modern loader reads back.
 */
using PaintDotNet;
using PaintDotNet.FileTypes;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using Xunit;
using IFileType = PaintDotNet.FileTypes.IFileType;

namespace Editor.Tests;

// Documents saved and loaded back through the file types' savers and loaders, as
// DocumentFileTypeIO calls them (the document converted for the codecs, the saver's options for
// it, then Save; Load on a file type's fresh loader).
public class FileTypeRoundTripTests
{
    /// <summary>
    /// The saver and the converted document are disposed when the method returns; the stream is
    /// handed back open for the caller to dispose.
    /// </summary>
    private static MemoryStream Save(IFileType fileType, Document document)
    {
        using IFileTypeSaver saver = fileType.CreateSaver();
        using IFileTypeDocument<ColorBgra32> fileTypeDocument = document.ConvertToFileTypeDocument(FileTypeDocumentFactory.Instance, isFullTransfer: true);
        // The default options go through CreateSaveOptionsForDocument so the saver can fit them to
        // this particular document before Save uses them.
        IFileTypeSaveOptions options = saver.CreateSaveOptionsForDocument(fileTypeDocument, saver.CreateDefaultSaveOptions(), null);
        MemoryStream output = new();
        saver.Save(output, fileTypeDocument, options);
        // Without rewinding, Load would start reading at the end of what Save just wrote.
        output.Position = 0;
        return output;
    }

    /// <summary>
    /// The loader is disposed on return, but the loaded document is not, so every caller takes it
    /// with using.
    /// </summary>
    private static IFileTypeDocument Load(IFileType fileType, Stream input)
    {
        using IFileTypeLoader loader = fileType.CreateLoader();
        return loader.Load(input);
    }

    private static ColorBgra32 PixelAt(IReadOnlyFileTypeLayer layer, int x, int y)
    {
        // The cast throws for any layer that is not a ColorBgra32 bitmap layer; locking a 1 by 1
        // rectangle at (x, y) makes element [0, 0] of the region the pixel at (x, y).
        IBitmap<ColorBgra32> bitmap = ((IReadOnlyFileTypeBitmapLayer<ColorBgra32>)layer).GetBitmapInternal();
        using IBitmapLock<ColorBgra32> bitmapLock = bitmap.Lock(new RectInt32(x, y, 1, 1), BitmapLockOptions.Read);
        return bitmapLock.AsRegionPtr()[0, 0];
    }

    /// <summary>
    /// The top layer's name, opacity, blend mode and hidden flag all differ from the background's,
    /// and only its pixel (2, 1) is written, so the round trip can lose any of them.
    /// </summary>
    private static Document TwoLayerDocument()
    {
        Document document = new(3, 2);
        BitmapLayer background = new(3, 2) { Name = "Background" };
        background.Surface.Fill(ColorBgra.FromBgra(10, 20, 30, 255));
        document.Layers.Add(background);

        BitmapLayer top = new(3, 2) { Name = "Ink", Opacity = 128, BlendMode = LayerBlendMode.Multiply, Visible = false };
        top.Surface[2, 1] = ColorBgra.FromBgra(1, 2, 3, 200);
        document.Layers.Add(top);
        return document;
    }

    [Fact]
    public void LayeredFormatKeepsLayersTheirPropertiesAndPixels()
    {
        using PdnFileType fileType = new(new FileTypeHost());
        using MemoryStream saved = Save(fileType, TwoLayerDocument());

        using IFileTypeDocument loaded = Load(fileType, saved);

        Assert.Equal(new SizeInt32(3, 2), loaded.Size);
        Assert.Equal(2, loaded.Layers.Count);
        Assert.Equal("Background", loaded.Layers[0].Name);
        Assert.Equal("Ink", loaded.Layers[1].Name);
        Assert.True(loaded.Layers[0].Visible);
        Assert.False(loaded.Layers[1].Visible);
        // Opacity is set as the byte 128 but read back as a fraction, so 128 / 255, about 0.50196,
        // is compared to five decimal places.
        Assert.Equal(128 / 255f, loaded.Layers[1].Opacity, 5);
        Assert.Equal(LayerBlendMode.Multiply, loaded.Layers[1].BlendMode);
        Assert.Equal(ColorBgra32.FromBgra(10, 20, 30, 255), PixelAt(loaded.Layers[0], 1, 1));
        Assert.Equal(ColorBgra32.FromBgra(1, 2, 3, 200), PixelAt(loaded.Layers[1], 2, 1));
        // Pixels never written in the top layer come back as the default colour, all four channels
        // zero.
        Assert.Equal(default, PixelAt(loaded.Layers[1], 0, 0));
    }

    [Fact]
    public void LayeredFormatRefusesForeignAndTruncatedFiles()
    {
        using PdnFileType fileType = new(new FileTypeHost());

        using MemoryStream foreign = new("\x89PNG\r\n\x1A\n and more"u8.ToArray());
        // A stream that opens with another format's signature is rejected as invalid data instead
        // of being read further.
        Assert.Throws<InvalidDataException>(() => Load(fileType, foreign));

        using MemoryStream saved = Save(fileType, TwoLayerDocument());
        using MemoryStream truncated = new(saved.ToArray()[..(int)(saved.Length - 10)]);
        // Dropping the last 10 bytes of a valid save makes the loader run out of input, which
        // shows as EndOfStreamException, not InvalidDataException.
        Assert.Throws<EndOfStreamException>(() => Load(fileType, truncated));
    }

    [Fact]
    public void TgaKeepsThePixelsAndTheirAlpha()
    {
        using TgaFileType fileType = new(new FileTypeHost());
        // A single fill gives long runs to compress, while two odd pixels check alpha: one half
        // transparent, one fully transparent whose colour must still survive.
        Document document = new(5, 3);
        BitmapLayer layer = new(5, 3);
        layer.Surface.Fill(ColorBgra.FromBgra(40, 50, 60, 255));
        layer.Surface[4, 0] = ColorBgra.FromBgra(1, 2, 3, 100);
        layer.Surface[0, 2] = ColorBgra.FromBgra(9, 8, 7, 0);
        document.Layers.Add(layer);

        // Saved as 32 bits, run-length encoded, top row first.
        using MemoryStream saved = Save(fileType, document);
        // Byte 2 of a TGA header is the image type, and 10 is run-length encoded true colour.
        Assert.Equal(10, saved.ToArray()[2]);
        using IFileTypeDocument loaded = Load(fileType, saved);

        Assert.Equal(new SizeInt32(5, 3), loaded.Size);
        Assert.Equal(ColorBgra32.FromBgra(40, 50, 60, 255), PixelAt(loaded.Layers[0], 2, 1));
        Assert.Equal(ColorBgra32.FromBgra(1, 2, 3, 100), PixelAt(loaded.Layers[0], 4, 0));
        Assert.Equal(ColorBgra32.FromBgra(9, 8, 7, 0), PixelAt(loaded.Layers[0], 0, 2));
    }

    [Fact]
    public void TgaReadsBottomUpColorMappedImagesAndRefusesRunsPastTheEnd()
    {
        using TgaFileType fileType = new(new FileTypeHost());
        // 2 x 2, two 24-bit colour-map entries, bottom row first: the first row read is the lower one.
        byte[] file =
        [
            0, 1, 1, 0, 0, 2, 0, 24, 0, 0, 0, 0, 2, 0, 2, 0, 8, 0,
            10, 20, 30, 200, 210, 220,
            1, 1, 0, 0
        ];
        using IFileTypeDocument loaded = Load(fileType, new MemoryStream(file));
        // Rows are stored bottom up, so the first index bytes land on row 1 and (0, 1) takes the
        // second map entry; the 24-bit entries carry no alpha, so 255 is filled in.
        Assert.Equal(ColorBgra32.FromBgra(200, 210, 220, 255), PixelAt(loaded.Layers[0], 0, 1));
        Assert.Equal(ColorBgra32.FromBgra(10, 20, 30, 255), PixelAt(loaded.Layers[0], 1, 0));

        // An RLE true-colour image of 2 pixels whose one run claims 3.
        byte[] overrun = [0, 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 2, 0, 1, 0, 24, 0, 0x82, 1, 2, 3];
        // The loader checks each run's count against the pixels left and throws instead of writing
        // past the image.
        Assert.Throws<InvalidDataException>(() => Load(fileType, new MemoryStream(overrun)));
        // The header is the first 18 bytes, so 20 bytes end two bytes into the six-byte colour
        // map.
        Assert.Throws<EndOfStreamException>(() => Load(fileType, new MemoryStream(file[..20])));
    }

    [Fact]
    public void BuiltInFileTypesThatCannotStartAreReportedAndLeftOut()
    {
        IFileType[] fileTypes = new BuiltInFileTypeFactory().CreateFileTypes(new FileTypeHost());

        // The two codecs of the program's own start everywhere; those that need the imaging
        // component of Windows (or a plugin assembly that is not here) are each either made or
        // reported to the plugin error service, never both, and the rest are still made.
        Assert.Contains(fileTypes, fileType => fileType is PdnFileType);
        Assert.Contains(fileTypes, fileType => fileType is TgaFileType);
        PaintDotNet.AppModel.PluginErrorInfo[] errors = PaintDotNet.AppModel.PluginErrorService.Instance.GetPluginLoadErrors();
        // These are the codecs that may fail to start; the others are asserted to exist
        // unconditionally.
        foreach (Type type in new[] { typeof(PngFileType), typeof(BmpFileType), typeof(GifFileType), typeof(JpegFileType), typeof(WebPFileType) })
        {
            bool made = fileTypes.Any(fileType => fileType.GetType() == type);
            bool reported = errors.Any(error => error.Type == type);
            // made != reported is an exclusive or, so exactly one of the two must hold; the type
            // name is the failure message, so a failure names the codec.
            Assert.True(made != reported, type.Name);
        }
    }

    [Fact]
    public void PluginsSeeTheFileTypesThroughTheOlderServiceAsClassicFileTypes()
    {
        // The effects service provider serves as the plugins' provider, and IsAssignableFrom both
        // checks the service's type and returns it typed.
        PaintDotNet.AppModel.ServiceProviderForPlugins services = new PaintDotNet.Effects.ServiceProviderForEffects();
        PaintDotNet.IFileTypesService fileTypes = Assert.IsAssignableFrom<PaintDotNet.IFileTypesService>(services.GetService(typeof(PaintDotNet.IFileTypesService)));

        PaintDotNet.IFileTypeInfo? tga = fileTypes.FindFileTypeForLoadingExtension(".tga");
        Assert.NotNull(tga);
        Assert.Equal(typeof(TgaFileType), tga.Type);
        // Type still reports TgaFileType, but the instance handed to plugins is the classic
        // adapter wrapped around it.
        Assert.IsType<PaintDotNet.FileTypes.Classic.FileTypeModernToClassicAdapter>(tga.GetInstance());
        // An extension no file type claims gives null rather than throwing.
        Assert.Null(fileTypes.FindFileTypeForSavingExtension(".unknown"));
    }

    [Fact]
    public void PluginsSaveThroughTheOlderServiceWithTheDefaultToken()
    {
        PaintDotNet.AppModel.ServiceProviderForPlugins services = new PaintDotNet.Effects.ServiceProviderForEffects();
        PaintDotNet.IFileTypesService fileTypes = Assert.IsAssignableFrom<PaintDotNet.IFileTypesService>(services.GetService(typeof(PaintDotNet.IFileTypesService)));
        PaintDotNet.FileType tga = fileTypes.FindFileTypeForSavingExtension(".tga")!.GetInstance();
        Document document = new(2, 1);
        BitmapLayer layer = new(2, 1);
        layer.Surface.Fill(ColorBgra.FromBgra(40, 50, 60, 255));
        document.Layers.Add(layer);

        using MemoryStream saved = new();
        // The classic Save path is used with the default token, and the modern TgaFileType then
        // reads the result, so both paths must agree on the format.
        tga.Save(document, saved, tga.CreateDefaultSaveConfigToken(), null, null, false);
        saved.Position = 0;

        using TgaFileType fileType = new(new FileTypeHost());
        using IFileTypeDocument loaded = Load(fileType, saved);
        // (1, 0) is the second of the two filled pixels.
        Assert.Equal(ColorBgra32.FromBgra(40, 50, 60, 255), PixelAt(loaded.Layers[0], 1, 0));
    }
}
