/*
 * Collects one PNG frame's settings in fields: size, pixel format, palette, resolution, an ICC
 * color context and the row filter. Initialize may run only once, and SetSize and SetPixelFormat
 * must come before WritePixels. WritePixels wraps the caller's raw buffer in a bitmap source and
 * passes it to WriteSource. Commit calls Finish on the row writer, if one was created, and then
 * refuses further writes. No metadata writer is offered.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Native.LibPng;
using PaintDotNet.Rendering;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;

namespace PaintDotNet.Imaging.Png
{
    internal sealed partial class LibPngBitmapFrameEncode
        : RefTrackedObject,
          IBitmapFrameEncode
    {
        internal LibPngBitmapFrameEncode(
            Stream stream,
            int compressionLevel,
            ZLibCompressionStrategy compressionStrategy)
        {
            Validate.IsNotNull(stream, nameof(stream));
            Validate.IsClamped(compressionLevel, 0, 9, nameof(compressionLevel));

            this.stream = stream;
            this.compressionLevel = compressionLevel;
            this.compressionStrategy = compressionStrategy;
        }

        /// <summary>
        /// Only drops the reference to the stream; the stream itself is not disposed here. The
        /// write context and the held color context are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            stream = null;
            DisposableUtil.Free(ref this.writeContext, disposing);
            DisposableUtil.Free(ref this.colorContext, disposing);
            base.Dispose(disposing);
        }

        public IMetadataQueryWriter? Metadata => null;

        /// <summary>
        /// Tracks the frame's progress; this part of the class sets Initialized in Initialize and
        /// Committed in Commit.
        /// </summary>
        private enum State
        {
            Uninitialized,
            Initialized,
            Writing,
            Committed,
        }

        private Stream? stream;
        private readonly int compressionLevel;
        private readonly ZLibCompressionStrategy compressionStrategy;
        private State state;
        private SizeInt32? size;
        private Vector2Double? dpi;
        private ColorRgb24[]? palettePLTE;
        private ColorAlpha8[]? paletteTRNS;
        private IColorContext? colorContext;
        private LibPngFilter? libpngFilter;
        private LibPngWriteContext writeContext;
        private PngRowWriter? rowWriter;

        /// <summary>
        /// Reads the filter option from the encoder options and turns it into the libpng filter
        /// used when rows are written. A second call throws.
        /// </summary>
        public void Initialize(IPropertyBag2? encoderOptions)
        {
            if (this.state != State.Uninitialized)
            {
                throw new AlreadyInitializedException("Initialize() has already been called.");
            }

            // The option may arrive as the enum, an int or a byte, and the numeric forms are cast
            // to the enum directly. A missing option or missing bag gives NoFilter, and any other
            // type throws.
            var filterOption = encoderOptions?.GetValue(PngEncoderOptions.FilterOption.Name) switch
            {
                PngFilterOption value => value,
                int value => (PngFilterOption)value,
                byte value => (PngFilterOption)value,
                null => PngFilterOption.NoFilter,
                { } @object => throw new InvalidEnumArgumentException($"{nameof(PngEncoderOptions)}.{nameof(PngEncoderOptions.FilterOption)} is of type {@object.GetType().FullName}")
            };

            this.libpngFilter = filterOption.ToLibPngFilter();

            this.state = State.Initialized;
        }

        public void SetSize(SizeInt32 size)
        {
            this.size = size;
        }

        /// <summary>
        /// Set by SetPixelFormat; WritePixels needs it to size and interpret the caller's buffer.
        /// </summary>
        private PixelFormat? encodingFormat;
        private int imageWidth;

        /// <summary>
        /// The actual format comes from GetFormatInfo and can differ from the requested one; the
        /// caller must supply pixels in the actual format.
        /// </summary>
        public void SetPixelFormat(in PixelFormat requestedPixelFormat, out PixelFormat actualPixelFormat)
        {
            actualPixelFormat = GetFormatInfo(requestedPixelFormat).EncodingFormat;
            this.encodingFormat = actualPixelFormat;
        }

        /// <summary>
        /// Releases any context already held, then keeps a new reference to the first non-null ICC
        /// context in the span. If none qualifies, the frame has no color context.
        /// </summary>
        public void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts)
        {
            DisposableUtil.Free(ref this.colorContext);

            foreach (var context in colorContexts)
            {
                if (context is not null && context.Type == ColorContextType.ICC)
                {
                    this.colorContext = context.CreateRef();
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the palette so the caller may dispose it afterward. RGB entries go to the PLTE
        /// array. Only a palette with alpha also gets one alpha value per entry for tRNS; otherwise
        /// that array is null.
        /// </summary>
        public void SetPalette(IPalette palette)
        {
            var paletteColors = palette.Colors;
            int count = paletteColors.Count;

            var colorsRgb = new ColorRgb24[count];

            for (int i = 0; i < count; ++i)
            {
                var color = paletteColors[i];
                colorsRgb[i] = (ColorRgb24)color.Bgr;
            }

            ColorAlpha8[]? colorsAlpha = null;
            if (palette.HasAlpha)
            {
                colorsAlpha = new ColorAlpha8[count];

                for (int i = 0; i < count; ++i)
                {
                    colorsAlpha[i] = new ColorAlpha8(paletteColors[i].A);
                }
            }

            this.palettePLTE = colorsRgb;
            this.paletteTRNS = colorsAlpha;
        }

        /// <summary>
        /// Zero is accepted. NaN, infinity or a negative value on either axis throws and leaves the
        /// stored resolution unchanged.
        /// </summary>
        public void SetResolution(Vector2Double dpi)
        {
            if (!dpi.IsFinite || dpi.X < 0 || dpi.Y < 0)
            {
                throw new ArgumentException("dpi must be a non-negative and finite value", nameof(dpi));
            }

            this.dpi = dpi;
        }

        public void SetThumbnail(IBitmapSource? thumbnail)
        {
            // no-op
        }

        /// <summary>
        /// Checks run in order: a committed frame throws before a missing size, and a missing size
        /// before a missing format.
        /// </summary>
        public unsafe void WritePixels(int lineCount, void* pBuffer, int bufferStride, uint bufferSize)
        {
            if (this.state == State.Committed)
            {
                throw new WrongStateException("Commit() has already been called.");
            }
            else if (this.size is null)
            {
                throw new NotInitializedException("Must call SetSize first");
            }
            else if (this.encodingFormat is null)
            {
                throw new NotInitializedException("Must call SetPixelFormat first");
            }

            // The block spans the frame's full width but only lineCount rows, so each call
            // supplies the next band of rows.
            var size = new SizeInt32(this.size.Value.Width, lineCount);
            nuint bufferSize64 = BitmapUtil.GetBufferSize(size, bufferStride, this.encodingFormat.Value);

            if (bufferSize64 > bufferSize)
            {
                throw new InsufficientBufferException($"{nameof(bufferSize)}={bufferSize:N0}, but a size of {bufferSize64:N0} is required");
            }

            // The wrapper only views the caller's memory and is disposed when the method returns.
            // The checked cast throws if the size does not fit in nint.
            using var source = new UnsafeBitmapSource(
                this.encodingFormat.Value,
                pBuffer,
                size,
                bufferStride,
                checked((nint)bufferSize64));

            WriteSource(source);
        }

        public void Commit()
        {
            if (this.state == State.Committed)
            {
                throw new WrongStateException("Commit() has already been called.");
            }

            // If no pixels were written there is no row writer, and Commit only changes the state.
            this.rowWriter?.Finish();
            this.state = State.Committed;
        }

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();

        void IBitmapFrameEncode.SetPixelFormat(in PixelFormat requestedPixelFormat, out PixelFormat actualPixelFormat)
        {
            SetPixelFormat(in requestedPixelFormat, out actualPixelFormat);
        }

        void IBitmapFrameEncode.WriteSource(
            IBitmapSource bitmapSource,
            in RectInt32? sourceRect)
        {
            WriteSource(bitmapSource, in sourceRect);
        }
    }
}
