/*
 * Reads and writes the program's layered format in one forward pass over the stream. Saving
 * converts the document to native 32-bit BGRA layers and locks each layer's bitmap for reading. It
 * then writes the Header, the thumbnail that CreateThumbnail composites, and every layer, each
 * through one WritePixelBlock call on a shared DeferredFormatter. Loading reads the same Header,
 * skips the thumbnail block, and rebuilds the layers from ReadPixelBlock in the order they were
 * written. TryLoadThumbnail stops after the thumbnail. Header.Read checks the signature, version,
 * sizes, resolution, layer count, opacities and blend modes before any pixel data is read.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Serialization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The program's own layered format (.pdn): it keeps every layer with its name, visibility,
/// opacity and blend mode, the document's size and resolution, and a small thumbnail of the
/// flattened image that the shell and the recent-files list read without loading the layers.
/// </summary>
/// <remarks>
/// Layout (little-endian): the 8-byte signature, then the header (format version, width, height,
/// resolution units and X/Y, thumbnail width and height, layer count, and per layer its name,
/// visibility, opacity and blend mode), then the pixel data through a <see cref="DeferredFormatter"/>:
/// the thumbnail's and then each layer's rows of 32-bit BGRA pixels as a <see cref="MemoryBlock"/>
/// writes its deferred data (chunks of GZip data, each after its raw and compressed lengths).
/// </remarks>
internal sealed class PdnFileType
    : FileType,
      IPdnFileType
{
    /// <summary>
    /// Loading and saving both use .pdn only. SupportsSavingLayers declares that this type saves
    /// layers.
    /// </summary>
    private static readonly FileTypeOptions options = (FileTypeOptions.Create() with
    {
        LoadExtensions = [".pdn"],
        SaveExtensions = [".pdn"],
        SupportsSavingLayers = true,
    }).ToFrozen();

    /// <summary>
    /// Eight bytes, matched byte for byte by Header.Read. Returning a span over a u8 literal
    /// allocates nothing per call.
    /// </summary>
    private static ReadOnlySpan<byte> Signature => "LAYERED\u001A"u8;

    /// <summary>
    /// Header.Read accepts only this exact value. If it were raised, files written with version 1
    /// would no longer load.
    /// </summary>
    private const int formatVersion = 1;

    /// <summary>
    /// The longer edge of the stored thumbnail.
    /// </summary>
    internal const int ThumbnailMaxEdgeLength = 256;

    /// <summary>
    /// Beyond this a file is taken to be damaged rather than a real document.
    /// </summary>
    private const int maxLayerCount = 1 << 16;
    /// <summary>
    /// 1 &lt;&lt; 18 is 262,144 pixels per edge, and 1 &lt;&lt; 16 above is 65,536 layers.
    /// </summary>
    private const int maxEdgeLength = 1 << 18;

    public PdnFileType(IFileTypeHost host)
        : base(host, "Layered image", options)
    {
    }

    internal override bool IsBuiltIn => true;

    protected override IFileTypeLoader OnCreateLoader()
    {
        return new Loader(this);
    }

    /// <summary>
    /// Hands typed callers the loader whose TryLoadThumbnail reads only the header and thumbnail.
    /// It calls VerifyNotDisposed before creating the loader.
    /// </summary>
    IPdnFileTypeLoader IPdnFileType.CreateLoader()
    {
        VerifyNotDisposed();
        return new Loader(this);
    }

    protected override IFileTypeSaver OnCreateSaver()
    {
        return new Saver(this);
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }

    /// <summary>
    /// The per-layer part of the header, written and read in this field order. Read accepts only
    /// opacities from 0 to 1 and defined blend modes.
    /// </summary>
    private sealed class LayerHeader
    {
        public required string Name { get; init; }

        public required bool Visible { get; init; }

        public required float Opacity { get; init; }

        public required LayerBlendMode BlendMode { get; init; }
    }

    /// <summary>
    /// Everything before the pixel data. Write and Read must keep the same fields in the same order
    /// and types, because the stream holds no field tags or lengths.
    /// </summary>
    private sealed class Header
    {
        public required SizeInt32 Size { get; init; }

        public required Resolution Resolution { get; init; }

        public required SizeInt32 ThumbnailSize { get; init; }

        public required LayerHeader[] Layers { get; init; }

        public void Write(Stream output)
        {
            // The signature goes out as raw bytes before the BinaryWriter is created.
            output.Write(Signature);

            using BinaryWriter writer = new(output, Encoding.UTF8, leaveOpen: true);
            // BinaryWriter writes each int as 4 little-endian bytes and each double as 8.
            // leaveOpen keeps the stream open for the pixel data that follows when the writer is
            // disposed at the end of the method.
            writer.Write(formatVersion);
            writer.Write(this.Size.Width);
            writer.Write(this.Size.Height);
            // Units go out as an int; Read checks the value with Enum.IsDefined.
            writer.Write((int)this.Resolution.Units);
            writer.Write(this.Resolution.X);
            writer.Write(this.Resolution.Y);
            writer.Write(this.ThumbnailSize.Width);
            writer.Write(this.ThumbnailSize.Height);
            writer.Write(this.Layers.Length);

            foreach (LayerHeader layer in this.Layers)
            {
                // BinaryWriter prefixes the string's UTF-8 bytes with their length as a 7-bit
                // encoded integer, which ReadString expects.
                writer.Write(layer.Name);
                writer.Write(layer.Visible);
                writer.Write(layer.Opacity);
                writer.Write((int)layer.BlendMode);
            }
        }

        /// <summary>
        /// A stream that does not start with the signature is not a document of this format
        /// (InvalidDataException); one that ends early throws EndOfStreamException.
        /// </summary>
        public static Header Read(Stream input)
        {
            // ReadExactly throws EndOfStreamException if fewer than the signature's 8 bytes
            // remain.
            Span<byte> signature = stackalloc byte[Signature.Length];
            input.ReadExactly(signature);
            if (!signature.SequenceEqual(Signature))
            {
                throw new InvalidDataException("The file is not a layered image");
            }

            using BinaryReader reader = new(input, Encoding.UTF8, leaveOpen: true);
            // The version is checked before anything else is interpreted, since another version
            // may lay the fields out differently.
            int version = reader.ReadInt32();
            if (version != formatVersion)
            {
                throw new InvalidDataException($"The layered image is of version {version}, which this program does not read");
            }

            SizeInt32 size = new(reader.ReadInt32(), reader.ReadInt32());
            // A document must have a size, so 0 x 0 is rejected here.
            CheckSize(size, allowEmpty: false);

            MeasurementUnit units = (MeasurementUnit)reader.ReadInt32();
            double resolutionX = reader.ReadDouble();
            double resolutionY = reader.ReadDouble();
            // The negated comparisons also reject NaN, because every comparison with NaN is false:
            // a resolutionX of NaN fails !(resolutionX > 0).
            if (!Enum.IsDefined(units) || !(resolutionX > 0) || !(resolutionY > 0))
            {
                throw new InvalidDataException("The layered image has no valid resolution");
            }

            SizeInt32 thumbnailSize = new(reader.ReadInt32(), reader.ReadInt32());
            // A 0 x 0 thumbnail means that no thumbnail block follows, which is why both loaders
            // test only its width.
            CheckSize(thumbnailSize, allowEmpty: true);

            int layerCount = reader.ReadInt32();
            // At least one layer is required, so an empty layer list never reaches the loader.
            if (layerCount < 1 || layerCount > maxLayerCount)
            {
                throw new InvalidDataException($"The layered image has {layerCount} layers");
            }

            LayerHeader[] layers = new LayerHeader[layerCount];
            for (int i = 0; i < layerCount; ++i)
            {
                string name = reader.ReadString();
                bool visible = reader.ReadBoolean();
                float opacity = reader.ReadSingle();
                LayerBlendMode blendMode = (LayerBlendMode)reader.ReadInt32();

                // As with the resolution, the negated range test also rejects a NaN opacity.
                if (!(opacity >= 0 && opacity <= 1) || !Enum.IsDefined(blendMode))
                {
                    throw new InvalidDataException($"Layer {i} of the layered image has an opacity of {opacity} or an unknown blend mode ({(int)blendMode})");
                }

                layers[i] = new LayerHeader { Name = name, Visible = visible, Opacity = opacity, BlendMode = blendMode };
            }

            return new Header
            {
                Size = size,
                Resolution = new Resolution(resolutionX, resolutionY, units),
                ThumbnailSize = thumbnailSize,
                Layers = layers
            };
        }

        /// <summary>
        /// Empty means both edges are 0. A single zero edge is rejected even when allowEmpty is
        /// true: 0 x 5 is not empty and fails Width &lt; 1. Any other size needs both edges from 1
        /// to maxEdgeLength.
        /// </summary>
        private static void CheckSize(SizeInt32 size, bool allowEmpty)
        {
            bool isEmpty = size.Width == 0 && size.Height == 0;
            if ((isEmpty && !allowEmpty)
                || (!isEmpty && (size.Width < 1 || size.Height < 1 || size.Width > maxEdgeLength || size.Height > maxEdgeLength)))
            {
                throw new InvalidDataException($"The layered image's size of {size.Width} x {size.Height} is not valid");
            }
        }
    }

    /// <summary>
    /// Reads the pixels that the writer deferred into a new block of width x height 32-bit pixels.
    /// A chunk whose lengths do not fit the block is reported as damaged data.
    /// </summary>
    private static MemoryBlock ReadPixelBlock(Stream input, SizeInt32 size)
    {
        // Multiplying in long avoids int overflow: 50,000 x 50,000 x 4 is 10,000,000,000 bytes,
        // far beyond int.MaxValue.
        MemoryBlock block = new((long)size.Width * size.Height * 4);

        try
        {
            // A formatter holding only this block reads that block's deferred data from the
            // current position. Consecutive calls therefore read consecutive blocks, which OnLoad
            // relies on for the thumbnail and then each layer.
            DeferredFormatter deferredFormatter = new(null, null);
            deferredFormatter.AddDeferredObject(block);
            deferredFormatter.FinishDeserialization(input);
            return block;
        }
        catch (FormatException ex)
        {
            // A FormatException becomes InvalidDataException, so TryLoadThumbnail's filter turns
            // damaged chunk data into null. Header.Read reports its own checks the same way.
            block.Dispose();
            throw new InvalidDataException(ex.Message, ex);
        }
        catch
        {
            // Any other failure also releases the block before the exception moves on unchanged.
            block.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Copies the region into a block whose stride is exactly width x 4, so the stored rows carry
    /// no padding whatever the source stride. Each call adds its block and finishes serialization,
    /// so blocks land in the stream in call order.
    /// </summary>
    private static unsafe void WritePixelBlock(Stream output, DeferredFormatter deferredFormatter, RegionPtr<ColorBgra32> pixels)
    {
        using MemoryBlock block = new((long)pixels.Width * pixels.Height * 4);
        pixels.CopyTo(new RegionPtr<ColorBgra32>((ColorBgra32*)block.VoidStar, pixels.Width, pixels.Height, pixels.Width * 4));
        deferredFormatter.AddDeferredObject(block);
        deferredFormatter.FinishSerialization(output);
    }

    /// <summary>
    /// The thumbnail's size for an image: the longer edge at most ThumbnailMaxEdgeLength, the
    /// aspect ratio kept, each edge at least 1.
    /// </summary>
    internal static SizeInt32 GetThumbnailSize(SizeInt32 size, int maxEdgeLength)
    {
        // An image that already fits keeps its own size, so a 200 x 100 image gets a 200 x 100
        // thumbnail.
        if (size.Width <= maxEdgeLength && size.Height <= maxEdgeLength)
        {
            return size;
        }

        // Here maxEdgeLength is the parameter, which hides the class constant of the same name.
        // With 256, a 4000 x 3000 image scales by 0.064 to 256 x 192. A 1000 x 1 image would round
        // its height to 0, which the clamp raises to 1.
        double scale = (double)maxEdgeLength / Math.Max(size.Width, size.Height);
        return new SizeInt32(
            Math.Clamp((int)Math.Round(size.Width * scale), 1, maxEdgeLength),
            Math.Clamp((int)Math.Round(size.Height * scale), 1, maxEdgeLength));
    }

    /// <summary>
    /// The flattened image at thumbnail size: each thumbnail pixel is the visible layers blended
    /// (with their blend modes and opacities, over transparent) at the source pixel nearest its
    /// center.
    /// </summary>
    private static unsafe ColorBgra32[] CreateThumbnail(
        IReadOnlyList<(RegionPtr<ColorBgra32> Pixels, LayerHeader Header)> layers,
        SizeInt32 size,
        SizeInt32 thumbnailSize)
    {
        // One blend operation per layer; hidden layers get null and are skipped below. Opacity is
        // scaled to 0–255 with rounding, so 0.5 becomes 128.
        CompositionOp?[] ops = new CompositionOp?[layers.Count];
        for (int i = 0; i < layers.Count; ++i)
        {
            LayerHeader header = layers[i].Header;
            ops[i] = header.Visible
                ? UserBlendOps.Create(header.BlendMode).CreateWithOpacity((int)Math.Round(header.Opacity * 255))
                : null;
        }

        // Pixels are stored row after row with no padding, as WritePixelBlock expects from the
        // fixed region built over this array.
        ColorBgra32[] thumbnail = new ColorBgra32[thumbnailSize.Width * thumbnailSize.Height];
        for (int y = 0; y < thumbnailSize.Height; ++y)
        {
            // Samples the source row nearest the center of thumbnail row y: floor((2y + 1) x H /
            // 2h). With H = 3000 and h = 192, row 0 reads source row 7. The long arithmetic avoids
            // overflow, and Min keeps the row inside the image.
            int srcY = Math.Min(size.Height - 1, (int)(((long)y * 2 + 1) * size.Height / (thumbnailSize.Height * 2L)));
            for (int x = 0; x < thumbnailSize.Width; ++x)
            {
                int srcX = Math.Min(size.Width - 1, (int)(((long)x * 2 + 1) * size.Width / (thumbnailSize.Width * 2L)));
                // Each pixel starts fully transparent. Layers are applied in list order, so a
                // later layer is blended over the earlier ones.
                ColorBgra dst = default;
                for (int i = 0; i < layers.Count; ++i)
                {
                    if (ops[i] is CompositionOp op)
                    {
                        ColorBgra32 src = layers[i].Pixels[srcX, srcY];
                        // The pointer cast reinterprets the pixel's bits in place, so ColorBgra32
                        // and ColorBgra must share one 4-byte layout.
                        dst = op.Apply(dst, *(ColorBgra*)&src);
                    }
                }

                thumbnail[y * thumbnailSize.Width + x] = *(ColorBgra32*)&dst;
            }
        }

        return thumbnail;
    }

    private sealed class Loader
        : FileTypeLoader,
          IPdnFileTypeLoader
    {
        public Loader(PdnFileType fileType)
            : base(fileType)
        {
        }

        protected override unsafe IFileTypeDocument OnLoad(IFileTypeLoadContext context)
        {
            // The stream is read strictly in the order the saver wrote it: header, thumbnail, then
            // one block per layer.
            Stream input = context.Input;
            Header header = Header.Read(input);

            if (header.ThumbnailSize.Width > 0)
            {
                // The thumbnail comes first; a full load reads past it.
                ReadPixelBlock(input, header.ThumbnailSize).Dispose();
            }

            // The document gets the header's size and 32-bit BGRA pixels, the same layout as the
            // blocks read below.
            IFileTypeDocument<ColorBgra32> document = context.Factory
                .CreateDocument(header.Size, PixelFormats.Bgra32)
                .CastOrTransferRef<IFileTypeDocument<ColorBgra32>>();

            try
            {
                document.Resolution = header.Resolution;

                foreach (LayerHeader layerHeader in header.Layers)
                {
                    using MemoryBlock block = ReadPixelBlock(input, header.Size);
                    // Each block is wrapped as a region with stride width x 4, matching the
                    // packing WritePixelBlock used. The block is disposed at the end of each
                    // iteration.
                    RegionPtr<ColorBgra32> pixels = new((ColorBgra32*)block.VoidStar, header.Size.Width, header.Size.Height, header.Size.Width * 4);

                    using IFileTypeBitmapLayer<ColorBgra32> layer = document.CreateBitmapLayer(pixels);
                    layer.Name = layerHeader.Name;
                    layer.Visible = layerHeader.Visible;
                    layer.Opacity = layerHeader.Opacity;
                    layer.BlendMode = layerHeader.BlendMode;
                    // Layers are added in file order, the order the saver wrote and
                    // CreateThumbnail blended them.
                    document.Layers.Add(layer);
                }

                return document;
            }
            catch
            {
                // If any layer fails to load, the partly built document is released before the
                // exception continues.
                document.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Reads only the header and the thumbnail. Null for a file without a thumbnail, or one
        /// that is not of this format or is damaged.
        /// </summary>
        public unsafe IIccBitmapSource? TryLoadThumbnail(Stream stream)
        {
            // EndOfStreamException derives from IOException, so a truncated file also yields null.
            // Any other exception is not caught and reaches the caller.
            try
            {
                Header header = Header.Read(stream);
                // CheckSize allows a zero edge only when both edges are zero, so a zero width
                // means that no thumbnail was stored.
                if (header.ThumbnailSize.Width == 0)
                {
                    return null;
                }

                using MemoryBlock block = ReadPixelBlock(stream, header.ThumbnailSize);
                // The thumbnail is packed at width x 4 per row, as WritePixelBlock stored it.
                RegionPtr<ColorBgra32> pixels = new((ColorBgra32*)block.VoidStar, header.ThumbnailSize.Width, header.ThumbnailSize.Height, header.ThumbnailSize.Width * 4);
                using IBitmap<ColorBgra32> bitmap = BitmapAllocator.Allocate<ColorBgra32>(header.ThumbnailSize, BitmapAllocationOptions.None);
                using (IBitmapLock<ColorBgra32> bitmapLock = bitmap.Lock(new RectInt32(Point2Int32.Zero, header.ThumbnailSize), BitmapLockOptions.Write))
                {
                    // The pixels are copied into a bitmap because the block is released when the
                    // method returns.
                    pixels.CopyTo(bitmapLock.AsRegionPtr());
                }

                return IccBitmapSource.Create(bitmap);
            }
            catch (Exception ex) when (ex is IOException or InvalidDataException)
            {
                return null;
            }
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    private sealed class Saver
        : FileTypeSaver
    {
        public Saver(PdnFileType fileType)
            : base(fileType)
        {
        }

        protected override unsafe void OnSave(IFileTypeSaveContext context)
        {
            using INativeFileTypeDocument<ColorBgra32> document = context.Document.ConvertToNative<ColorBgra32>(reuseAllocations: true);
            // Every layer of the native document is taken as a bitmap layer below; the cast throws
            // for any other kind of layer.
            IReadOnlyList<IReadOnlyFileTypeLayer<ColorBgra32>> layers = document.Layers;

            // Every lock stays held until all blocks are written, because the regions kept in
            // layerPixels point into the locked bitmaps. The finally block releases the locks even
            // if writing fails partway.
            List<IBitmapLock<ColorBgra32>> locks = [];
            try
            {
                List<(RegionPtr<ColorBgra32> Pixels, LayerHeader Header)> layerPixels = [];
                foreach (IReadOnlyFileTypeLayer<ColorBgra32> layer in layers)
                {
                    IBitmap<ColorBgra32> bitmap = ((IReadOnlyFileTypeBitmapLayer<ColorBgra32>)layer).GetBitmapInternal();
                    // Each lock covers the whole document rectangle, so every region is the full
                    // layer size that OnLoad expects for each block.
                    IBitmapLock<ColorBgra32> bitmapLock = bitmap.Lock(new RectInt32(Point2Int32.Zero, document.Size), BitmapLockOptions.Read);
                    locks.Add(bitmapLock);

                    // Opacity is clamped to 0–1 because Header.Read rejects anything outside that
                    // range, so an out-of-range value would make the file unreadable.
                    LayerHeader layerHeader = new()
                    {
                        Name = layer.Name,
                        Visible = layer.Visible,
                        Opacity = Math.Clamp(layer.Opacity, 0f, 1f),
                        BlendMode = layer.BlendMode
                    };

                    layerPixels.Add((bitmapLock.AsRegionPtr(), layerHeader));
                }

                // The document size is never empty here, so GetThumbnailSize returns at least 1 x
                // 1 and a thumbnail block is always written.
                SizeInt32 thumbnailSize = GetThumbnailSize(document.Size, ThumbnailMaxEdgeLength);
                Header header = new()
                {
                    Size = document.Size,
                    Resolution = document.Resolution,
                    ThumbnailSize = thumbnailSize,
                    Layers = layerPixels.Select(lp => lp.Header).ToArray()
                };

                // The header must precede the pixel blocks, and its layer list must be in the same
                // order as the blocks written below.
                header.Write(context.Output);

                // The fastest GZip level gives quicker saves at the cost of larger files; all
                // blocks share this one formatter.
                DeferredFormatter deferredFormatter = new(
                    null,
                    [KeyValuePair.Create<object, object>(MemoryBlock.GZipCompressionLevelDeferredFormatterKey, CompressionLevel.Fastest)]);

                // The thumbnail is written first, because both loaders read it before any layer.
                ColorBgra32[] thumbnail = CreateThumbnail(layerPixels, document.Size, thumbnailSize);
                // fixed pins the array so its pointer stays valid while WritePixelBlock copies
                // from it.
                fixed (ColorBgra32* pThumbnail = thumbnail)
                {
                    WritePixelBlock(context.Output, deferredFormatter, new RegionPtr<ColorBgra32>(pThumbnail, thumbnailSize.Width, thumbnailSize.Height, thumbnailSize.Width * 4));
                }

                for (int i = 0; i < layerPixels.Count; ++i)
                {
                    WritePixelBlock(context.Output, deferredFormatter, layerPixels[i].Pixels);
                    // Progress advances once per layer: four layers report 25, 50, 75 and 100. The
                    // header and thumbnail report nothing.
                    context.ProgressCallback?.Invoke(this, new ProgressEventArgs(100.0 * (i + 1) / layerPixels.Count));
                }
            }
            finally
            {
                foreach (IBitmapLock<ColorBgra32> bitmapLock in locks)
                {
                    bitmapLock.Dispose();
                }
            }
        }
    }
}
