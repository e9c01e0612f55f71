/*
 * Reads an image from the clipboard as a MaskedSurface by combining several format-specific
 * readers into one. The constructor creates one nested reader per format. On first use, GetReader
 * builds the combined reader from the native formats the transaction lists at that moment and
 * caches it. Each nested reader wraps a lower-level clipboard reader and converts its Surface or
 * GDI+ Image into a MaskedSurface through the shared ImageReader helpers. TryGetImageSize reads
 * the data only to measure it and turns any exception into null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;

namespace PaintDotNet.Clipboard
{
    internal sealed class ImageClipboardReader
        : ClipboardReaderImpl<MaskedSurface>, IImageClipboardReader
    {
        /// <summary>
        /// All of these readers are created eagerly, and CreateReader decides which are combined
        /// and in what order.
        /// </summary>
        private readonly MaskedSurfaceReader maskedSurfaceReader;
        private readonly FileDropReader fileDropReader;
        private readonly PngReader pngReader;
        private readonly PngReader pngMimeTypeReader;
        private readonly DibV5Bgra32Reader dibV5Bgra32Reader;
        private readonly DibReader dibReader;
        private readonly BitmapHandleReader bitmapHandleReader;
        private readonly EmfReader emfReader;
        private readonly Base64Reader base64Reader;
        /// <summary>
        /// Null until GetReader first runs. After that, later calls return the same combined
        /// reader, which stays fixed to the format list seen when it was built.
        /// </summary>
        private IClipboardReader<MaskedSurface>? combinedReader;

        public ImageClipboardReader(IClipboardTransaction transaction)
            : base(transaction)
        {
            this.maskedSurfaceReader = new MaskedSurfaceReader(transaction);
            this.fileDropReader = new FileDropReader(transaction);
            // The same reader type is used twice, once for the "PNG" format name and once for the
            // "image/png" MIME type.
            this.pngReader = new PngReader(transaction, "PNG");
            this.pngMimeTypeReader = new PngReader(transaction, "image/png");
            this.dibV5Bgra32Reader = new DibV5Bgra32Reader(transaction);
            this.dibReader = new DibReader(transaction);
            this.bitmapHandleReader = new BitmapHandleReader(transaction);
            this.emfReader = new EmfReader(transaction);
            this.base64Reader = new Base64Reader(transaction);
        }

        private IClipboardReader<MaskedSurface> GetReader()
        {
            if (this.combinedReader is null)
            {
                this.combinedReader = this.CreateReader();
            }

            return this.combinedReader;
        }

        private IClipboardReader<MaskedSurface> CreateReader()
        {
            // Each format's position in this list decides the DIB reader order below.
            var formatIDs = Transaction.GetNativeDataFormats();

            string[] formatNames = formatIDs
                .Select(fid => Transaction.TryGetNativeFormatName(fid)!)
                .ToArrayEx();

            // If any format is named "PNG+Office Art" (ignoring case), both PNG readers are passed
            // to the combination as null.
            bool pngHasOnlyTransparency = formatNames.Contains("PNG+Office Art", StringComparer.OrdinalIgnoreCase);
            PngReader? pngReader = pngHasOnlyTransparency ? null : this.pngReader;
            PngReader? pngMimeTypeReader = pngHasOnlyTransparency ? null : this.pngMimeTypeReader;

            // IndexOf returns -1 for a missing format. The plain DIB reader goes first only when
            // both formats exist and Dib is listed earlier; for example, formats [Dib, DibV5] give
            // 0 < 1. With only Dib present, dibV5Index is -1, so the else branch runs, and both
            // readers are still passed.
            int dibIndex = formatIDs.IndexOf((uint)StandardClipboardFormat.Dib);
            int dibV5Index = formatIDs.IndexOf((uint)StandardClipboardFormat.DibV5);
            IClipboardReader<MaskedSurface> firstDibReader;
            IClipboardReader<MaskedSurface> secondDibV5Reader;
            if (dibIndex >= 0 && dibV5Index >= 0 && dibIndex < dibV5Index)
            {
                // DIB comes first.
                firstDibReader = this.dibReader;
                secondDibV5Reader = this.dibV5Bgra32Reader;
            }
            else
            {
                // DIBv5 comes first, if it exists.
                firstDibReader = this.dibV5Bgra32Reader;
                secondDibV5Reader = this.dibReader;
            }

            // Readers are passed in a fixed order: managed masked surface, file drop, the two PNG
            // readers, the two DIB readers as chosen above, bitmap handle, EMF and base64.
            IClipboardReader<MaskedSurface> combinedReader = ClipboardExtensions.CreateCombinedReader<MaskedSurface>(
                Transaction.Clipboard,
                this.maskedSurfaceReader,
                this.fileDropReader,
                pngReader,
                pngMimeTypeReader,
                firstDibReader,
                secondDibV5Reader,
                this.bitmapHandleReader,
                this.emfReader,
                this.base64Reader);

            return combinedReader;
        }

        /// <summary>
        /// Any exception thrown while reading or measuring becomes null, just like a missing image.
        /// </summary>
        public SizeInt32? TryGetImageSize()
        {
            try
            {
                return this.MaybeGetImageSize();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The whole surface is fetched, its size is taken from the bounds of its cached geometry
        /// mask scans, and the using block then disposes it.
        /// </summary>
        private SizeInt32? MaybeGetImageSize()
        {
            using (var ms = this.MaybeGetData())
            {
                if (ms is not null)
                {
                    var bounds = ms.GetCachedGeometryMaskScansBounds();
                    return bounds.Size;
                }
            }

            return null;
        }

        /// <summary>
        /// Both overrides go through GetReader, so whichever runs first builds the combined reader.
        /// </summary>
        protected override bool OnIsDataMaybeAvailable()
        {
            return this.GetReader().IsDataMaybeAvailable();
        }

        protected override MaskedSurface? OnMaybeGetDataT()
        {
            return this.GetReader().MaybeGetData();
        }

        private string? GetNativeFormatName(uint fid)
        {
            return this.Transaction.TryGetNativeFormatName(fid);
        }

        /// <summary>
        /// Base for the per-format readers, with helpers that turn a Surface or a GDI+ Image into a
        /// MaskedSurface.
        /// </summary>
        private abstract class ImageReader
            : ClipboardReaderImpl<MaskedSurface>
        {
            protected ImageReader(IClipboardTransaction transaction)
                : base(transaction)
            {
            }

            /// <summary>
            /// A null input returns null. Otherwise the MaskedSurface is built with takeOwnership,
            /// so ownership of the surface passes to it.
            /// </summary>
            protected static MaskedSurface? TryConvertToMaskedSurface(ref Surface? surface)
            {
                if (surface is null)
                {
                    return null;
                }
                else
                {
                    return new MaskedSurface(ref surface, takeOwnership: true);
                }
            }

            /// <summary>
            /// Copies the image into a new Surface, passing detectDishonestAlpha through, and frees
            /// the source image via DisposableUtil.Free. The copy is then wrapped by the other
            /// overload, which takes ownership of it.
            /// </summary>
            protected static MaskedSurface? TryConvertToMaskedSurface(ref Image? image, bool detectDishonestAlpha)
            {
                if (image is null)
                {
                    return null;
                }

                var surface = Surface.CopyFromGdipImage(image, detectDishonestAlpha);
                DisposableUtil.Free(ref image);
                return TryConvertToMaskedSurface(ref surface);
            }
        }

        /// <summary>
        /// Reads a MaskedSurface stored as a managed object on the clipboard and returns it without
        /// conversion.
        /// </summary>
        private sealed class MaskedSurfaceReader
            : ImageReader
        {
            private readonly IClipboardReader<MaskedSurface> reader;

            public MaskedSurfaceReader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.reader = this.Transaction.CreateManagedObjectReaderInternal<MaskedSurface>();
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                return this.reader.IsDataMaybeAvailable();
            }

            protected override MaskedSurface? OnMaybeGetDataT()
            {
                MaskedSurface? ms = this.reader.MaybeGetData();

                if (ms is null)
                {
                    return null;
                }

                // A disposed instance counts as no data, so this reader returns only surfaces that
                // were not disposed when checked.
                if (ms.IsDisposed)
                {
                    return null;
                }

                return ms;
            }
        }

        /// <summary>
        /// Reads dropped files as a BGRA Surface and wraps it, yielding null when no surface comes
        /// back.
        /// </summary>
        private sealed class FileDropReader
            : ImageReader
        {
            private readonly IClipboardReader<Surface> reader;

            public FileDropReader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.reader = new FileDropSurfaceBgraReader(transaction);
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                return this.reader.IsDataMaybeAvailable();
            }

            protected override MaskedSurface? OnMaybeGetDataT()
            {
                var surface = this.reader.MaybeGetData();
                return TryConvertToMaskedSurface(ref surface);
            }
        }

        /// <summary>
        /// Wraps a DIB surface reader; any surface it returns is handed over to a new
        /// MaskedSurface.
        /// </summary>
        private sealed class DibReader
            : ImageReader
        {
            private readonly DibSurfaceBgraClipboardReader reader;

            public DibReader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.reader = new DibSurfaceBgraClipboardReader(transaction);
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                return this.reader.IsDataMaybeAvailable();
            }

            protected override MaskedSurface? OnMaybeGetDataT()
            {
                var surface = this.reader.MaybeGetData();
                if (surface is not null)
                {
                    return TryConvertToMaskedSurface(ref surface);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same pattern as DibReader, built over the DIBv5 surface reader.
        /// </summary>
        private sealed class DibV5Bgra32Reader
            : ImageReader
        {
            private readonly DibV5SurfaceBgraClipboardReader reader;

            public DibV5Bgra32Reader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.reader = new DibV5SurfaceBgraClipboardReader(transaction);
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                return this.reader.IsDataMaybeAvailable();
            }

            protected override MaskedSurface? OnMaybeGetDataT()
            {
                var surface = this.reader.MaybeGetData();
                if (surface is not null)
                {
                    return TryConvertToMaskedSurface(ref surface);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads a GDI+ Bitmap from a bitmap handle, copies it with dishonest-alpha detection on,
        /// then frees the Bitmap.
        /// </summary>
        private sealed class BitmapHandleReader
            : ImageReader
        {
            private readonly IClipboardReader<Bitmap> reader;

            public BitmapHandleReader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.reader = new BitmapHandleClipboardReader(transaction);
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                return this.reader.IsDataMaybeAvailable();
            }

            protected override MaskedSurface? OnMaybeGetDataT()
            {
                Image? image = this.reader.MaybeGetData();
                return TryConvertToMaskedSurface(ref image, true);
            }
        }

        /// <summary>
        /// Reads an EMF image, copies it with dishonest-alpha detection on, then frees the Image.
        /// </summary>
        private sealed class EmfReader
            : ImageReader
        {
            private readonly IClipboardReader<Image> emfReader;

            public EmfReader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.emfReader = new EmfClipboardReader(transaction);
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                return this.emfReader.IsDataMaybeAvailable();
            }

            protected override MaskedSurface? OnMaybeGetDataT()
            {
                var image = this.emfReader.MaybeGetData();
                return TryConvertToMaskedSurface(ref image, true);
            }
        }

        /// <summary>
        /// Reads PNG data under whichever format name was given to the constructor.
        /// </summary>
        private sealed class PngReader
            : ImageReader
        {
            private readonly PngSurfaceBgraClipboardReader reader;

            public PngReader(IClipboardTransaction transaction, string formatName)
                : base(transaction)
            {
                this.reader = new PngSurfaceBgraClipboardReader(transaction, formatName);
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                return this.reader.IsDataMaybeAvailable();
            }

            protected override MaskedSurface? OnMaybeGetDataT()
            {
                var surface = this.reader.MaybeGetData();
                if (surface is not null)
                {
                    return TryConvertToMaskedSurface(ref surface);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads a BGRA Surface from base64 data through its own reader and wraps it.
        /// </summary>
        private sealed class Base64Reader
            : ImageReader
        {
            private readonly IClipboardReader<Surface> reader;

            public Base64Reader(IClipboardTransaction transaction)
                : base(transaction)
            {
                this.reader = new Base64SurfaceBgraClipboardReader(transaction);
            }

            protected override bool OnIsDataMaybeAvailable()
            {
                return this.reader.IsDataMaybeAvailable();
            }

            protected override MaskedSurface? OnMaybeGetDataT()
            {
                var surface = this.reader.MaybeGetData();
                return TryConvertToMaskedSurface(ref surface);
            }
        }
    }
}
