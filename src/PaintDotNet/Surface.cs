/*
 * Wraps a block of 32-bit BGRA pixel memory and provides pixel addressing, copying, filling,
 * resampling and bridges to System.Drawing bitmaps and bitmap interfaces. Each instance pairs a
 * MemoryBlock (scan0) with a cached RegionPtr (data) that holds the pointer, width, height and
 * stride. Every geometry and pixel member reads that region, so both fields must be set together:
 * Create does this for the normal constructors and the deserialization constructor does it after
 * validating. CreateWindow builds a child surface over a slice of the parent's block with the
 * parent's stride, so the two alias the same pixels, and WindowOffset recovers the window's
 * position by pointer arithmetic. Most CopySurface overloads cast or convert and forward to
 * ISurface-based versions that clip before copying. A nested proxy exposes the same memory as a
 * locked Bgra32 bitmap to code that asks for bitmap interfaces.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Serialization;
using PaintDotNet.Threading;
using PointerToolkit;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Bitmap = System.Drawing.Bitmap;

namespace PaintDotNet
{
    /// <summary>
    /// Represents a region of memory that contain ARGB color values.
    /// </summary>
    [Serializable]
    public sealed unsafe partial class Surface
        : RefTrackedObject,
          ISurfaceRef<ColorBgra>,
          IRenderer<ColorBgra>,
          ICloneable
    {
        /// <summary>
        /// Keys for the entries GetObjectData writes and the deserialization constructor reads, so
        /// the two must stay in step. widthName and heightName also label the arguments in the
        /// public constructor's validation errors.
        /// </summary>
        private const string scan0Name = "scan0";
        private const string widthName = "width";
        private const string heightName = "height";
        private const string strideName = "stride";

        /// <summary>
        /// Backing memory for the pixels and the only pixel state that is serialized; data is
        /// rebuilt from it on deserialization. Dispose frees it through DisposableUtil.Free.
        /// </summary>
        private MemoryBlock scan0;

        /// <summary>
        /// This nonserialized member is used to cache a RegionPtr over the scan0 data.
        /// </summary>
        [NonSerialized]
        private RegionPtr<ColorBgra> data;

        /// <summary>
        /// Throws after disposal instead of handing out the freed block. CreateSharedBitmap and the
        /// bitmap proxy take their raw pointers through this property.
        /// </summary>
        public MemoryBlock Scan0
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return scan0;
            }
        }

        /// <summary>
        /// Returns the cached region's pointer, which was built from scan0.VoidStar, so it is the
        /// same address as Scan0 but already typed as pixels.
        /// </summary>
        ColorBgra* ISurface<ColorBgra>.Scan0
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return data.Ptr;
            }
        }

        /// <summary>
        /// Gets the width, in pixels, of this Surface.
        /// </summary>
        public int Width
        {
            // Reads the cached region with no disposal check, so Width and Height still return
            // values after Dispose, because Dispose touches only scan0.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => data.Width;
        }

        /// <summary>
        /// Gets the height, in pixels, of this Surface.
        /// </summary>
        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => data.Height;
        }

        /// <summary>
        /// Finds this surface's pixel position inside its parent block from the byte distance
        /// between the parent's base pointer and this surface's first pixel. For example, with
        /// stride 400 and a window at (3,2), the offset is 2*400+12 = 812; 812/400 gives row 2, the
        /// remainder is 12 bytes, and 12&gt;&gt;2 gives column 3. A scan0 with no parent reports
        /// (0,0).
        /// </summary>
        internal Point2Int32 WindowOffset
        {
            get
            {
                if (scan0.Parent is not null)
                {
                    byte* pBaseScan0 = (byte*)scan0.Parent.Pointer;
                    byte* pScan0 = (byte*)data.Ptr;
                    int scan1Offset = data.Stride;

                    long offset = pScan0 - pBaseScan0;
                    // A zero stride would divide by zero, so that case puts the whole offset into
                    // the column bytes and returns row 0.
                    long scan1 = scan1Offset == 0 ? 0 : offset / scan1Offset;
                    long scan0Offset = offset - (scan1 * scan1Offset);

                    // Shifting right by 2 divides by the 4 bytes of one ColorBgra pixel, which
                    // turns the byte remainder into a pixel column.
                    return new((int)(scan0Offset >> 2), (int)scan1);
                }
                else
                {
                    return Point2Int32.Zero;
                }
            }
        }

        /// <summary>
        /// Gets the size, in bytes, of a single scan line. Some surfaces have padding for each scan
        /// line to better allow them to be aligned.
        /// </summary>
        public int Stride
        {
            // Bytes from one row start to the next. Create requires it to be at least Width*4. A
            // window keeps its parent's stride, so for a window it can be much larger than
            // Width*4.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => data.Stride;
        }

        /// <summary>
        /// Gets the size of this Surface, in pixels.
        /// </summary>
        public Size Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(Width, Height);
        }

        /// <summary>
        /// Gets the boundaries of the surface
        /// </summary>
        public Rectangle Bounds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new (0, 0, Width, Height);
        }

        /// <summary>
        /// Initializes a new instance of the Surface class.
        /// </summary>
        /// <param name="size">The width and height of the Surface.</param>
        public Surface(Size size)
            : this(size.Width, size.Height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Surface class.
        /// </summary>
        /// <param name="size">The width and height of the Surface.</param>
        public Surface(SizeInt32 size)
            : this(size.Width, size.Height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Surface class using the specified
        /// width and height.
        /// </summary>
        /// <param name="width">The width of the surface.</param>
        /// <param name="height">The height of the surface.</param>
        public Surface(
            int width,
            int height)
        {
            // Both dimensions must be positive here. The deserialization constructor is looser and
            // accepts zero.
            Validate.Begin()
              .IsPositive(width, widthName)
              .IsPositive(height, heightName)
              .Check();

            int stride;
            long sizeInBytes;

            try
            {
                // The stride must fit an int, so it uses checked int math. The total uses long, so
                // only the stride can overflow. For example, width 600,000,000 gives 2.4e9 bytes
                // per row, which exceeds int.MaxValue and is reported as OutOfMemoryException
                // instead of OverflowException.
                stride = checked(width * sizeof(ColorBgra));
                sizeInBytes = (long)height * stride;
            }
            catch (OverflowException ex)
            {
                throw new OutOfMemoryException(
                    $"Dimensions are too large - not enough memory, width={width}, height={height}",
                    ex);
            }

            // Allocates a tightly packed block, so stride is exactly width*4. This is the layout
            // IsContiguousMemoryRegion treats as one run when the bounds span the full width.
            var scan0 = new MemoryBlock(sizeInBytes);
            Create(width, height, stride, scan0);
        }

        /// <summary>
        /// Initializes a new instance of the Surface class using the specified width, height,
        /// stride, and scan0.
        /// </summary>
        private Surface(
            int width,
            int height,
            int stride,
            MemoryBlock scan0)
        {
            // Used by CreateWindow, which passes the parent's stride and a child block carved from
            // the parent's memory.
            Create(width, height, stride, scan0);
        }

        internal Surface(
            RegionPtr<ColorBgra> region)
        {
            // Wraps memory that belongs to another object instead of allocating. The region's
            // Owner must be an IObjectRef or NotNull throws. The new block spans the region's
            // pointer and BufferSize and is tied to that owner.
            var owner = (region.Owner as IObjectRef).NotNull($"{nameof(region)}.Owner as {nameof(IObjectRef)}");
            var extentPtr = new ExtentPtr<byte>((byte*)region.Ptr, region.BufferSize);
            var scan0 = new MemoryBlock(owner, extentPtr);

            Create(region.Width, region.Height, region.Stride, scan0);
        }

        /// <summary>
        /// Shared initializer for the non-serialization constructors. It rejects a stride shorter
        /// than one row, then stores scan0 and builds the cached region over its pointer with the
        /// given size and stride. The width product is widened to long so a huge width cannot wrap
        /// around and slip past the check.
        /// </summary>
        [MemberNotNull(nameof(scan0))]
        private void Create(
            int width,
            int height,
            int stride,
            MemoryBlock scan0)
        {
            if (stride < (long)width * sizeof(ColorBgra))
            {
                string message = $"{nameof(stride)} ({stride}) is too small, must be {(long)width * sizeof(ColorBgra)} or greater";
                throw new FormatException(message);
            }

            this.scan0 = scan0;
            this.data = new(this, (ColorBgra*)scan0.VoidStar, new SizeInt32(width, height), stride);

            // Runs only after the stride check passes. If Create throws, the object keeps its
            // finalization registration.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Rebuilds a surface from serialized width, height, stride and block, and checks each
        /// value before using the memory. Negative dimensions, a stride shorter than one row, or a
        /// block too short for the described layout each throw FormatException. Zero width or
        /// height is accepted here, unlike the public constructor.
        /// </summary>
        private Surface(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            int width = info.GetValue<int>(widthName);
            int height = info.GetValue<int>(heightName);

            if (width < 0 || height < 0)
            {
                throw new FormatException(
                    $"dimensions must not be negative, but {nameof(width)}={width}, {nameof(height)}={height}");
            }

            int stride = info.GetValue<int>(strideName);

            if (stride < (long)width * sizeof(ColorBgra))
            {
                string message = $"{nameof(stride)} ({stride}) is too small, must be {(long)width * sizeof(ColorBgra)} or greater";
                throw new FormatException(message);
            }

            scan0 = info.GetValue<MemoryBlock>(scan0Name);

            // The last row needs only width*4 bytes, not a full stride, so the minimum is
            // (height-1)*stride + width*4. For example, width 10, height 3 and stride 48 need
            // 2*48+40 = 136 bytes. Zero height needs no bytes.
            long expectedScan0Length = height == 0
                ? 0L
                : ((height - 1) * (long)stride) + ((long)width * sizeof(ColorBgra));

            if (scan0.Length < expectedScan0Length)
            {
                string message = $"{nameof(scan0)} is {scan0.Length} bytes, " +
                                 $"but {nameof(width)}={width}, " +
                                 $"{nameof(height)}={height}, " +
                                 $"{nameof(stride)}={stride} needs {expectedScan0Length}";
                throw new FormatException(message);
            }

            // data is marked NonSerialized, so the cached region has to be rebuilt here over the
            // deserialized block's pointer.
            this.data = new(this, (ColorBgra*)scan0.VoidStar, new(width, height), stride);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Writes the geometry taken from the cached region plus the block itself under the shared
        /// key names, then lets the base add its own entries.
        /// </summary>
        [SuppressMessage("Roslynator", "RCS1168:Parameter name should match base declaration.", Justification = "Intentional name mangling")]
        private protected override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            info.AddValue(widthName, data.Width);
            info.AddValue(heightName, data.Height);
            info.AddValue(strideName, data.Stride);
            info.AddValue(scan0Name, scan0, typeof(MemoryBlock));
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Frees scan0 before the base disposes. The cached data region is not reset, which is why
        /// the pointer and pixel members call VerifyNotDisposed before using it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref scan0, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// The base gets the first chance to supply a proxy. Only when it returns null, and the
        /// requested interface is one that SurfaceBitmapProxy implements, is a bitmap proxy built
        /// over this surface. AsBitmapSource asks for such an interface.
        /// </summary>
        private protected override IObjectRefProxy? TryCreateProxy(Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? proxy = base.TryCreateProxy(interfaceType, proxyOptions);

            if (proxy is null && interfaceType.IsAssignableFrom(typeof(SurfaceBitmapProxy)))
            {
                return new SurfaceBitmapProxy(this, proxyOptions);
            }

            return proxy;
        }

        /// <summary>
        /// Creates a Window based on the given Rectangle
        /// </summary>
        public Surface CreateWindow(Rectangle bounds)
        {
            return CreateWindow(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        public Surface CreateWindow(RectInt32 bounds)
        {
            return CreateWindow(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        /// <summary>
        /// Creates a Surface that is a window into an existing Surface.
        /// </summary>
        public Surface CreateWindow(
            int x,
            int y,
            int windowWidth,
            int windowHeight)
        {
            // Returns a new Surface that aliases a rectangle of this surface's memory. Writes
            // through either surface show up in the other, and the window's lifetime is tied to
            // this block.
            VerifyNotDisposed();

            // Zero height is rejected up front, because windowLength below subtracts one row from
            // the height and would otherwise start from -1 rows.
            if (windowHeight == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(windowHeight), "must be greater than zero");
            }

            var windowBounds = new RectInt32(x, y, windowWidth, windowHeight);
            var originalBounds = (RectInt32)Bounds;

            // The window must lie wholly inside this surface. Intersecting with the bounds leaves
            // it unchanged only in that case. For example, on a 100x50 surface, (90,0,20,10) clips
            // to (90,0,10,10), which differs, so it throws.
            if (RectInt32.Intersect(originalBounds, windowBounds) != windowBounds)
            {
                throw new ArgumentOutOfRangeException($"{nameof(x)},{nameof(y)},{nameof(windowWidth)},{nameof(windowHeight)}",
                    $"bounds parameters must be a subset of this {nameof(Surface)}'s bounds");
            }

            // The start is the byte offset of pixel (x,y). The length runs only to the end of the
            // last window row, the same rule the deserialization constructor uses. For example,
            // with stride 400, window (3,2,10,5) starts at 812 and spans 4*400+40 = 1640 bytes.
            long windowStart = ((long)Stride * y) + ((long)sizeof(ColorBgra) * x);
            long windowLength = ((long)(windowHeight - 1) * Stride) + (windowWidth * (long)sizeof(ColorBgra));

            // The child block is a slice of scan0 and the window keeps this surface's stride, so
            // pixels are shared, not copied. WindowOffset reads the window's x and y back from
            // exactly this layout.
            var windowScan0 = new MemoryBlock(scan0, windowStart, windowLength);
            var windowSurface = new Surface(windowWidth, windowHeight, Stride, windowScan0);

            return windowSurface;
        }

        /// <summary>
        /// Byte offset of row y from scan0, with y checked against Height. It is computed in long
        /// so tall surfaces with wide strides cannot overflow int.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetRowByteOffset(int y)
        {
            if (y < 0 || y >= Height)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(y), $"Out of bounds: {nameof(y)}={y}");
            }

            return (long)y * Stride;
        }

        /// <summary>
        /// Same arithmetic without the range check. A negative or too-large y gives an offset
        /// outside the block.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetRowByteOffsetUnchecked(int y)
        {
            return (long)y * Stride;
        }

        /// <summary>
        /// Byte offset of column x within a row: x times the 4-byte pixel size, with x checked
        /// against Width.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetColumnByteOffset(int x)
        {
            if (x < 0 || x >= Width)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(x), x, "Out of bounds");
            }

            return x * (long)sizeof(ColorBgra);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetColumnByteOffsetUnchecked(int x)
        {
            return x * (long)sizeof(ColorBgra);
        }

        /// <summary>
        /// Adds the checked row and column offsets, so either coordinate out of range throws. For
        /// example, with stride 400, point (3,2) gives 800+12 = 812.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetPointByteOffset(int x, int y)
        {
            return GetRowByteOffset(y) + GetColumnByteOffset(x);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetPointByteOffsetUnchecked(int x, int y)
        {
            return GetRowByteOffsetUnchecked(y) + GetColumnByteOffsetUnchecked(x);
        }

        /// <summary>
        /// Gets the color of the pixel at (x, y).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra GetPoint(int x, int y)
        {
            // Reads through GetPointPointer, so this checks disposal and both coordinates before
            // dereferencing.
            return *GetPointPointer(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra GetPointUnchecked(int x, int y)
        {
            return *GetPointPointerUnchecked(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra* GetPointPointer(int x, int y)
        {
            // Validation runs first, so an out-of-range point throws before any pointer is formed.
            VerifyPointValue(x, y);
            return GetPointPointerUnchecked(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra* GetPointPointerUnchecked(int x, int y)
        {
            // Arithmetic on a ColorBgra pointer advances whole pixels, so adding x moves x*4 bytes
            // from the row start.
            return GetRowPointerUnchecked(y) + x;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra* GetRowPointer(int y)
        {
            VerifyRowValue(y);
            return GetRowPointerUnchecked(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra* GetRowPointerUnchecked(int y)
        {
            // The row start is a byte offset because stride counts bytes and may include padding.
            // The nint multiply keeps the product pointer-sized.
            ColorBgra* pRow = UnsafePtr.AddByteOffset(data.Ptr, (nint)y * data.Stride);
            return pRow;
        }

        /// <summary>
        /// True when the bounds' pixels form one unbroken run of memory. A single row always does.
        /// Several rows do only when rows have no padding and the bounds span the full width. For
        /// example, on a packed 100-wide surface (stride 400), bounds of width 100 qualify, while
        /// width 50 over 2 rows does not. bounds.X and bounds.Y are not examined.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal bool IsContiguousMemoryRegion(RectInt32 bounds)
        {
            bool isSingleRow = bounds.Height == 1;
            bool isSimpleWidth = Stride == Width * sizeof(ColorBgra) && Width == bounds.Width;
            
            return isSingleRow | isSimpleWidth;
        }

        internal void VerifyPointValue(int x, int y)
        {
            // Casting to uint turns a negative value into a very large one, so a single comparison
            // per axis rejects both negative coordinates and those at or past the edge.
            VerifyNotDisposed();

            ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual((uint)x, (uint)Width);
            ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual((uint)y, (uint)Height);
        }

        internal void VerifyRowValue(int y)
        {
            VerifyNotDisposed();

            // Same uint comparison for the row only; the column is not checked.
            ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual((uint)y, (uint)Height);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsVisible(int x, int y)
        {
            // cast to uint results in single branch
            return (uint)x < (uint)Width && (uint)y < (uint)Height;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsVisible(Point pt)
        {
            return IsVisible(pt.X, pt.Y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsRowVisible(int y)
        {
            // Same per-axis test as IsVisible, written as two signed comparisons. It does not
            // check disposal.
            return y >= 0 && y < Height;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsColumnVisible(int x)
        {
            return x >= 0 && x < Width;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra GetBilinearSample(float x, float y)
        {
            VerifyNotDisposed();
            return data.Cast<ColorBgra32>().GetBilinearSample(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra GetBilinearSampleClamped(float x, float y)
        {
            VerifyNotDisposed();
            return data.Cast<ColorBgra32>().GetBilinearSampleClamped(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorBgra GetBilinearSampleWrapped(float x, float y)
        {
            VerifyNotDisposed();
            return data.Cast<ColorBgra32>().GetBilinearSampleWrapped(x, y);
        }

        /// <summary>
        /// Gets or sets the color of the pixel at (x, y).
        /// </summary>
        public ColorBgra this[int x, int y]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Pixel indexer that checks disposal and both coordinates, then reads or writes
                // scan0 memory directly through a reference.
                VerifyNotDisposed();

                if ((uint)x >= (uint)Width || (uint)y >= (uint)Height)
                {
                    // Out-of-range coordinates go to GetSetItemThrow, which always throws, so
                    // control never reaches the unchecked reference below.
                    GetSetItemThrow(x, y);
                }

                return GetPointReferenceUnchecked(x, y);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();

                if ((uint)x >= (uint)Width || (uint)y >= (uint)Height)
                {
                    GetSetItemThrow(x, y);
                }

                // Writes through a reference into scan0 memory, so the change is visible to every
                // window or aliased bitmap over the same pixels.
                GetPointReferenceUnchecked(x, y) = value;
            }
        }

        private void GetSetItemThrow(int x, int y)
        {
            // The message reports the largest valid coordinate, built from Width-1 and Height-1.
            // For a 640x480 surface that is 639 by 479.
            ExceptionUtil.ThrowArgumentOutOfRangeException(
                "(x,y)",
                new Point(x, y),
                "Coordinates out of range, max=" + new Size(Width - 1, Height - 1));
        }

        /// <summary>
        /// Gets or sets the color of the pixel at <code>pt</code>.
        /// </summary>
        public ColorBgra this[Point pt]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this[pt.X, pt.Y];

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this[pt.X, pt.Y] = value;
        }

        /// <summary>
        /// Creates a new bitmap that aliases the memory used by this Surface object.
        /// </summary>
        public Bitmap CreateAliasedBitmap()
        {
            return CreateAliasedBitmap(Bounds);
        }

        /// <summary>
        /// Creates a new bitmap that aliases the memory used by this Surface object.
        /// </summary>
        public Bitmap CreateAliasedBitmap(Rectangle bounds)
        {
            // With no alpha argument, the aliased bitmap uses the alpha-carrying 32bppArgb format.
            return CreateAliasedBitmap(bounds, true);
        }

        public Bitmap CreateAliasedBitmap(RectInt32 bounds)
        {
            return CreateAliasedBitmap((Rectangle)bounds);
        }

        /// <summary>
        /// Creates a new bitmap that aliases the memory used by this Surface object.
        /// </summary>
        public Bitmap CreateAliasedBitmap(bool alpha)
        {
            return CreateAliasedBitmap(Bounds, alpha);
        }

        public IBitmap<ColorBgra32> CreateSharedBitmap()
        {
            // Builds the bitmap from Scan0's pointer, size and stride, at a resolution of 96 in
            // both axes. Going through Scan0 means this throws once the surface is disposed.
            return new SharedBitmap<ColorBgra32>(this, (ColorBgra32*)Scan0.VoidStar, (SizeInt32)Size, Stride, 96.0, 96.0);
        }

        internal IBitmapSource<ColorBgra32> AsBitmapSource()
        {
            // Requests an IBitmapSource<ColorBgra32> reference from this tracked object.
            // SurfaceBitmapProxy implements that interface, and TryCreateProxy builds one when the
            // base offers none.
            return this.CreateRef<IBitmapSource<ColorBgra32>>();
        }

        /// <summary>
        /// Creates a new bitmap that aliases the memory used by this Surface object.
        /// </summary>
        public Bitmap CreateAliasedBitmap(Rectangle bounds, bool alpha)
        {
            // The returned GDI+ bitmap points into this surface's memory at the rectangle's
            // top-left and uses this surface's stride. The bitmap does not own that memory, so the
            // surface must outlive it.
            VerifyNotDisposed();

            if (bounds.IsEmpty)
            {
                // An empty rectangle is refused. Otherwise the bitmap would have zero dimensions.
                throw new ArgumentOutOfRangeException(nameof(bounds), "cannot be empty");
            }

            RectInt32 rect = bounds;

            // The rectangle must fit entirely within the surface, so the pointer and the rows the
            // bitmap walks stay inside scan0.
            if (RectInt32.Intersect(Bounds, rect) != rect)
            {
                throw new ArgumentOutOfRangeException(nameof(bounds), "out of bounds");
            }

            // Format32bppRgb leaves the fourth byte unused, so alpha=false makes the bitmap treat
            // every pixel as opaque without changing memory. The start pointer uses the unchecked
            // offset because bounds was validated above.
            Bitmap bitmap = new Bitmap(
                bounds.Width,
                bounds.Height,
                Stride,
                alpha ? System.Drawing.Imaging.PixelFormat.Format32bppArgb : System.Drawing.Imaging.PixelFormat.Format32bppRgb,
                new IntPtr((byte*)scan0.VoidStar + GetPointByteOffsetUnchecked(bounds.X, bounds.Y)));

            return bitmap;
        }

        /// <summary>
        /// Makes a copy of the given Bitmap as an 'unbound' Surface.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="bitmap"/> is <code>null</code>.</exception>
        public static Surface CopyFromBitmap(Bitmap bitmap)
        {
            // Bitmap copies default to alpha detection on, whereas CopyFromGdipImage(Image)
            // defaults it off.
            return CopyFromBitmap(bitmap, detectDishonestAlpha: true);
        }

        public static Surface CopyFromBitmap(Bitmap bitmap, bool detectDishonestAlpha)
        {
            Validate.IsNotNull(bitmap, nameof(bitmap));

            // Allocates a fresh packed surface of the bitmap's size, then lets CopyFromGdipBitmap
            // fill it and optionally fix the alpha.
            Surface surface = new Surface(bitmap.Width, bitmap.Height);
            surface.CopyFromGdipBitmap(bitmap, detectDishonestAlpha);
            return surface;
        }

        public void DetectAndFixDishonestAlpha()
        {
            // Runs in place over the whole surface, viewed as a ColorBgra32 region.
            PixelKernels.DetectAndFixDishonestAlpha(this.AsRegionPtr().Cast<ColorBgra32>());
        }

        /// <summary>
        /// Makes a copy of the given Bitmap as an 'unbound' Surface.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="image"/> is <code>null</code>.</exception>
        public static Surface CopyFromGdipImage(Image image)
        {
            return CopyFromGdipImage(image, detectDishonestAlpha: false);
        }
    
        public static Surface CopyFromGdipImage(Image image, bool detectDishonestAlpha)
        {
            Validate.IsNotNull(image, nameof(image));

            // Bitmaps take the direct copy path. Any other Image, such as a Metafile, is rendered
            // into the new surface through GDI+.
            if (image is Bitmap bitmap)
            {
                return CopyFromBitmap(bitmap, detectDishonestAlpha);
            }

            Surface surface = new Surface(image.Width, image.Height);

            // The aliased bitmap and its Graphics are disposed before returning, so the returned
            // surface no longer has a GDI+ object pointing into it.
            using (Bitmap aliasedBitmap = surface.CreateAliasedBitmap())
            {
                using (Graphics g = Graphics.FromImage(aliasedBitmap))
                {
                    // SourceCopy replaces destination pixels, alpha included, instead of blending
                    // over whatever the new surface already holds.
                    g.CompositingMode = CompositingMode.SourceCopy;
                    Rectangle imageBounds = new Rectangle(0, 0, surface.Width, surface.Height);
                    // The same pixel rectangle for source and destination draws the image 1:1 at
                    // the surface's size.
                    g.DrawImage(image, imageBounds, imageBounds, GraphicsUnit.Pixel);
                }
            }

            return surface;
        }

        /// <inheritdoc cref="IRenderer{TPixel}.Render(RegionPtr{TPixel}, Point2Int32)"/>
        public void Render(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
        {
            VerifyNotDisposed();

            // Copies the part of this surface starting at renderOffset into dst. GetCopyPixelsSize
            // decides how much fits, and both slices use that size so CopyTo sees equal
            // dimensions. The proxy's CopyPixels reaches this method.
            SizeInt32 copySize = BitmapUtil.GetCopyPixelsSize(dst.Size, renderOffset, Size);
            data.Slice(renderOffset, copySize).CopyTo(dst.Slice(copySize));
        }

        /// <summary>
        /// Copies from the given Surface to this Surface. The area is clipped to the
        /// smaller of the two sizes.
        /// </summary>
        public void CopySurface(Surface source)
        {
            CopySurface((ISurface<ColorBgra>)source);
        }

        public void CopySurface(ISurface<ColorBgra> source)
        {
            // The null check has its own Check call so the disposal checks never run against a
            // null source.
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .Check()
                .IsNotDisposed(this, "this")
                .IsNotDisposed(source, nameof(source))
                .Check();

            var srcData = source.AsRegionPtr();

            var dstData = this.AsRegionPtr();

            // Copies only the top-left area both surfaces share. For example, a 100x50 source into
            // an 80x60 surface copies 80x50 at the origin and leaves the rest of this surface
            // unchanged.
            var minSize = new SizeInt32(
                Math.Min(srcData.Width, dstData.Width),
                Math.Min(srcData.Height, dstData.Height));

            srcData.Slice(minSize).CopyTo(dstData.Slice(minSize));
        }

        public void CopySurface(Surface source, Point2Int32 dstOffset)
        {
            CopySurface((ISurface<ColorBgra>)source, dstOffset);
        }

        public void CopySurface(ISurface<ColorBgra> source, Point2Int32 dstOffset)
        {
            CopySurface(source, (Point)dstOffset);
        }

        /// <summary>
        /// Copies from the given Surface to the given point in this surface. The area
        /// is clipped if necessary.
        /// </summary>
        public void CopySurface(Surface source, Point dstOffset)
        {
            CopySurface((ISurface<ColorBgra>)source, dstOffset);
        }

        public void CopySurface(ISurface<ColorBgra> source, Point dstOffset)
        {
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .Check()
                .IsNotDisposed(this, "this")
                .IsNotDisposed(source, nameof(source))
                .Check();

            // Places the source at dstOffset in this surface's coordinates and clips to this
            // surface. After the intersect, srcRect holds the destination rectangle.
            var srcRect = new RectInt32(dstOffset, source.Size());
            srcRect.Intersect(Bounds);

            if (!srcRect.HasArea)
            {
                return;
            }

            // Subtracting dstOffset turns the clipped destination rectangle back into source
            // coordinates. For example, a 50x50 source at (-10,5) on a 100x100 surface clips to
            // (0,5,40,50), and the source slice starts at (10,0).
            var srcOffsetDelta = new Point2Int32(srcRect.Location.X - dstOffset.X, srcRect.Location.Y - dstOffset.Y);
            var srcOffsetRect = new RectInt32(srcOffsetDelta, srcRect.Size);

            var srcData = source.AsRegionPtr().Slice(srcOffsetRect);

            var dstData = this.AsRegionPtr().Slice(srcRect);

            srcData.CopyTo(dstData);
        }

        public void CopySurface(Surface source, Rectangle sourceRoi)
        {
            CopySurface((ISurface<ColorBgra>)source, sourceRoi);
        }

        public void CopySurface(ISurface<ColorBgra> source, Rectangle sourceRoi)
        {
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .Check()
                .IsNotDisposed(this, "this")
                .IsNotDisposed(source, nameof(source))
                .Check();

            // Copies the part of sourceRoi that lies inside the source into this surface's
            // top-left corner, trimmed to this surface's size. For example, sourceRoi
            // (20,10,200,200) on a 100x100 source gives (20,10,80,90), and a 50x50 target copies
            // 50x50 from (20,10).
            var sourceIsect = RectInt32.Intersect(sourceRoi, source.Bounds());

            if (!sourceIsect.HasArea)
            {
                return;
            }

            int copyWidth = Math.Min(Width, sourceIsect.Width);
            int copyHeight = Math.Min(Height, sourceIsect.Height);

            // Handles a surface with a zero width or height, which the deserialization constructor
            // accepts.
            if (copyWidth == 0 || copyHeight == 0)
            {
                return;
            }

            var copyRectSrc = new RectInt32(sourceIsect.Location, copyWidth, copyHeight);
            var copyRectDst = new RectInt32(0, 0, copyWidth, copyHeight);

            var srcData = source.AsRegionPtr().Slice(copyRectSrc);

            var dstData = this.AsRegionPtr().Slice(copyRectDst.Size);

            srcData.CopyTo(dstData);
        }

        public void CopySurface(Surface source, RectInt32 sourceRoi)
        {
            CopySurface((ISurface<ColorBgra>)source, sourceRoi);
        }

        public void CopySurface(ISurface<ColorBgra> source, RectInt32 sourceRoi)
        {
            CopySurface(source, (Rectangle)sourceRoi);
        }

        /// <summary>
        /// Copies from the source Surface to the destIntersect, clipping to the bounds of the
        /// destination if necessary. The area that is copied is copySize and offset starting
        /// at srcOffset in the source Surface.
        /// </summary>
        public void CopySurface(Surface source, Point dstOffset, Rectangle srcRect)
        {
            CopySurface((ISurface<ColorBgra>)source, dstOffset, srcRect);
        }

        public void CopySurface(ISurface<ColorBgra> source, Point dstOffset, Rectangle srcRect)
        {
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .Check()
                .IsNotDisposed(this, "this")
                .IsNotDisposed(source, nameof(source))
                .Check();

            // Clips the destination rectangle to this surface, then shifts and shrinks srcRect by
            // the same amounts so both sides stay aligned. srcRect is not intersected with the
            // source's bounds, so keeping it inside the source is up to the caller.
            RectInt32 dstCopyBounds = new RectInt32(dstOffset, srcRect.Size);
            dstCopyBounds.Intersect(Bounds);

            if (!dstCopyBounds.HasArea)
            {
                return;
            }

            // For example, dstOffset (-5,0) and srcRect (10,10,30,20) on a 100x100 surface clip to
            // (0,0,25,20). The source moves right by 5, giving (15,10,25,20).
            srcRect.X += dstCopyBounds.X - dstOffset.X;
            srcRect.Y += dstCopyBounds.Y - dstOffset.Y;
            srcRect.Width = dstCopyBounds.Width;
            srcRect.Height = dstCopyBounds.Height;

            var srcData = source.AsRegionPtr().Slice(srcRect);

            // The destination is sliced by location only, so it runs to this surface's edge.
            // srcData carries the clipped size.
            var dstData = this.AsRegionPtr().Slice(dstCopyBounds.Location);

            srcData.CopyTo(dstData);
        }

        public void CopySurface(Surface source, Point2Int32 dstOffset, RectInt32 srcRect)
        {
            CopySurface((ISurface<ColorBgra>)source, dstOffset, srcRect);
        }

        public void CopySurface(ISurface<ColorBgra> source, Point2Int32 dstOffset, RectInt32 srcRect)
        {
            CopySurface(source, (Point)dstOffset, (Rectangle)srcRect);
        }

        /// <summary>
        /// Copies a collection of scan lines from the source to this Surface.
        /// </summary>
        /// <param name="region">The region to copy.</param>
        public void CopySurface(Surface source, PdnRegion region)
        {
            CopySurface((ISurface<ColorBgra>)source, region);
        }

        public void CopySurface(ISurface<ColorBgra> source, PdnRegion region)
        {
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .IsNotNull(region, nameof(region))
                .Check()
                .IsNotDisposed(this, "this")
                .IsNotDisposed(source, nameof(source))
                .IsNotDisposed(region, nameof(region))
                .Check();

            // Each scan rectangle is clipped to both surfaces and copied row by row at the same
            // (x, y) in each. The unchecked pointers stay in range only because of the two
            // intersections.
            foreach (var scanRect in region.GetRegionScansReadOnlyInt())
            {
                RectInt32 srcDstRect = (RectInt32)scanRect;
                srcDstRect.Intersect(Bounds);
                srcDstRect.Intersect(source.Bounds());

                if (srcDstRect.HasArea)
                {
                    // Bytes to copy per row. checked makes an oversized product throw instead of
                    // wrapping.
                    int byteWidth = checked(srcDstRect.Width * sizeof(ColorBgra));

                    for (int y = srcDstRect.Y; y < srcDstRect.Y + srcDstRect.Height; ++y)
                    {
                        ColorBgra* dstPtr = GetPointPointerUnchecked(srcDstRect.X, y);
                        // Source and destination are addressed at the same coordinates, because
                        // this overload copies in place with no offset.
                        ColorBgra* srcPtr = source.GetPointPointerUnchecked(srcDstRect.X, y);

                        BufferUtil.Copy(dstPtr, srcPtr, byteWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a rectangle from the source to this Surface.
        /// </summary>
        /// <param name="region">The rectangle to copy.</param>
        public void CopySurface(Surface source, Rectangle[] region)
        {
            CopySurface((ISurface<ColorBgra>)source, region);
        }

        public void CopySurface(ISurface<ColorBgra> source, Rectangle[] region)
        {
            // region is checked here because its Length is read before the range overload's own
            // validation runs.
            Validate.IsNotNull(region, nameof(region));
            CopySurface(source, region, 0, region.Length);
        }

        /// <summary>
        /// Copies a rectangle from the source to this Surface.
        /// </summary>
        /// <param name="region">The rectangle to copy.</param>
        public void CopySurface(Surface source, Rectangle[] region, int startIndex, int length)
        {
            CopySurface((ISurface<ColorBgra>)source, region, startIndex, length);
        }

        public void CopySurface(ISurface<ColorBgra> source, Rectangle[] region, int startIndex, int length)
        {
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .IsNotNull(region, nameof(region))
                .Check()
                .IsNotDisposed(this, "this")
                .IsNotDisposed(source, nameof(source))
                .IsRangeValid(region.Length, startIndex, length, nameof(region))
                .Check();

            // IsRangeValid has already confirmed that startIndex..startIndex+length fits the
            // array. Each rectangle is clipped to both surfaces and then copied row by row like a
            // region scan.
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                RectInt32 dstSrcRect = (RectInt32)region[i];
                dstSrcRect.Intersect(Bounds);
                dstSrcRect.Intersect(source.Bounds());

                if (dstSrcRect.HasArea)
                {
                    int byteWidth = checked(dstSrcRect.Width * sizeof(ColorBgra));

                    for (int y = dstSrcRect.Y; y < dstSrcRect.Y + dstSrcRect.Height; ++y)
                    {
                        ColorBgra* dstPtr = GetPointPointerUnchecked(dstSrcRect.X, y);
                        ColorBgra* srcPtr = source.GetPointPointerUnchecked(dstSrcRect.X, y);

                        BufferUtil.Copy(dstPtr, srcPtr, byteWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a rectangle from the source to this Surface.
        /// </summary>
        /// <param name="region">The rectangle to copy.</param>
        public void CopySurface(Surface source, RectInt32[] region)
        {
            CopySurface((ISurface<ColorBgra>)source, region);
        }

        public void CopySurface(ISurface<ColorBgra> source, RectInt32[] region)
        {
            // Same null guard as the Rectangle[] form, needed before reading Length.
            Validate.IsNotNull(region, nameof(region));
            CopySurface(source, region, 0, region.Length);
        }

        /// <summary>
        /// Copies a rectangle from the source to this Surface.
        /// </summary>
        /// <param name="region">The rectangle to copy.</param>
        public void CopySurface(Surface source, RectInt32[] region, int startIndex, int length)
        {
            CopySurface((ISurface<ColorBgra>)source, region, startIndex, length);
        }

        public void CopySurface(ISurface<ColorBgra> source, RectInt32[] region, int startIndex, int length)
        {
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .IsNotNull(region, nameof(region))
                .Check()
                .IsNotDisposed(this, "this")
                .IsNotDisposed(source, nameof(source))
                .IsRangeValid(region.Length, startIndex, length, nameof(region))
                .Check();

            // Same clip-and-copy-rows loop as the Rectangle[] overload. RectInt32 elements need no
            // conversion.
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                RectInt32 dstSrcRect = region[i];
                dstSrcRect.Intersect(Bounds);
                dstSrcRect.Intersect(source.Bounds());

                if (dstSrcRect.HasArea)
                {
                    int byteWidth = checked(dstSrcRect.Width * sizeof(ColorBgra));

                    for (int y = dstSrcRect.Y; y < dstSrcRect.Y + dstSrcRect.Height; ++y)
                    {
                        ColorBgra* dstPtr = GetPointPointerUnchecked(dstSrcRect.X, y);
                        ColorBgra* srcPtr = source.GetPointPointerUnchecked(dstSrcRect.X, y);

                        BufferUtil.Copy(dstPtr, srcPtr, byteWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Explicit ICloneable entry point that returns the typed Clone result as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this Surface into a new object.
        /// </summary>
        /// <returns>A clone of the current surface.</returns>
        public Surface Clone()
        {
            VerifyNotDisposed();

            // The clone is a new packed surface, so a window clones into independent memory whose
            // stride is Width*4, not the parent's stride.
            Surface dst = new Surface(this.Size);
            dst.CopySurface(this);

            return dst;
        }

        /// <summary>
        /// Clears the surface with all zeroes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            VerifyNotDisposed();

            data.Clear();
        }

        /// <summary>
        /// Fills the entire surface with a particular color.
        /// </summary>
        /// <param name="color">The color to fill it with.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorBgra color)
        {
            // Fills through the cached region after the disposal check, because the region's
            // pointer is not reset when scan0 is freed.
            VerifyNotDisposed();

            data.Fill(color);
        }

        /// <summary>
        /// Clears the surface with the given color
        /// </summary>
        /// <param name="rect">The rectangle to clear</param>
        /// <param name="color">The color to assign</param>
        public void Fill(Rectangle rect, ColorBgra color)
        {
            VerifyNotDisposed();

            // Empty rectangles return at once. A non-empty rect is passed to data.Slice as is,
            // without clipping to Bounds.
            if (!rect.HasArea())
            {
                return;
            }

            data.Slice(rect).Fill(color);
        }

        public void Fill(RectInt32 rect, ColorBgra color)
        {
            Fill((Rectangle)rect, color);
        }

        public void Fill(RectInt32[] scans, int startIndex, int length, ColorBgra color)
        {
            Validate.IsNotNull(scans, nameof(scans));

            // startIndex and length are not range-checked here, so an index outside the array
            // throws IndexOutOfRangeException from the array access.
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Fill(scans[i], color);
            }
        }

        public void Fill(RectInt32[] scans, ColorBgra color)
        {
            Validate.IsNotNull(scans, nameof(scans));

            // Fills each rectangle in turn through the single-rectangle Fill.
            foreach (var scan in scans)
            {
                Fill(scan, color);
            }
        }

        public void Fill(PdnRegion region, ColorBgra color)
        {
            Validate.IsNotNull(region, nameof(region));

            // Fills every integer scan rectangle of the region through the single-rectangle Fill.
            foreach (var scan in region.GetRegionScansReadOnlyInt())
            {
                Fill(scan, color);
            }
        }

        public void FitSurface(ResamplingAlgorithm algorithm, Surface source)
        {
            // Each FitSurface overload ends in FitSurfaceImpl. An omitted dstRoi means the whole
            // surface, and omitted options mean FitSurfaceOptions.Default.
            FitSurface(algorithm, source, this.Bounds);
        }

        public void FitSurface(ResamplingAlgorithm algorithm, Surface source, FitSurfaceOptions options)
        {
            FitSurface(algorithm, source, this.Bounds, options);
        }

        public void FitSurface(ResamplingAlgorithm algorithm, Surface source, Rectangle dstRoi)
        {
            FitSurface(algorithm, source, dstRoi, FitSurfaceOptions.Default);
        }

        public void FitSurface(
            ResamplingAlgorithm algorithm,
            Surface source,
            Rectangle dstRoi,
            FitSurfaceOptions options)
        {
            FitSurfaceImpl(algorithm, source, dstRoi, options);
        }

        private void FitSurfaceImpl(
            ResamplingAlgorithm algorithm, 
            Surface source,
            Rectangle dstRoi,
            FitSurfaceOptions options)
        {
            // Resamples the whole source to this surface's full size, then writes only the part
            // inside dstRoi clipped to Bounds. dstRoi chooses which destination pixels change; it
            // does not shrink the target size. For example, a 200x200 source fitted into a 100x100
            // surface with dstRoi (0,0,50,100) scales to 100x100 and writes the left half.
            Rectangle isect = Rectangle.Intersect(dstRoi, Bounds);

            if (!isect.HasArea())
            {
                return;
            }

            // Multithreading is on unless the disable flag is set. Gamma-aware resampling uses the
            // sRGB profile only when requested, otherwise null.
            bool multiThreaded = !options.HasFlag(FitSurfaceOptions.DisableMultiThreadedOptimizations);
            IColorProfile gammaCorrectionProfile = options.HasFlag(FitSurfaceOptions.UseGammaCorrection)
                ? ColorProfiles.Srgb
                : null;

            SizeInt32 dstSize = Size; // implicitly converts to SizeInt32

            // Picks a resize renderer for the algorithm. NearestNeighbor takes no gamma profile,
            // and any value not listed throws.
            var renderer = algorithm switch
            {
                ResamplingAlgorithm.AdaptiveFast => RendererBgraExtensions.ResizeAdaptiveFast(source, dstSize, gammaCorrectionProfile),
                ResamplingAlgorithm.AdaptiveHighQuality => RendererBgraExtensions.ResizeAdaptiveSharp(source, dstSize, gammaCorrectionProfile),
                ResamplingAlgorithm.Cubic => RendererBgraExtensions.ResizeCubic(source, dstSize, gammaCorrectionProfile),
                ResamplingAlgorithm.CubicSmooth => RendererBgraExtensions.ResizeCubicSmooth(source, dstSize, gammaCorrectionProfile),
                ResamplingAlgorithm.Fant => RendererBgraExtensions.ResizeFant(source, dstSize, gammaCorrectionProfile),
                ResamplingAlgorithm.Lanczos3 => RendererBgraExtensions.ResizeLanczos3(source, dstSize, gammaCorrectionProfile),
                ResamplingAlgorithm.LinearLowQuality => RendererBgraExtensions.ResizeLinearLowQuality(source, dstSize, gammaCorrectionProfile),
                ResamplingAlgorithm.Linear => RendererBgraExtensions.ResizeLinear(source, dstSize, gammaCorrectionProfile),
                ResamplingAlgorithm.NearestNeighbor => RendererBgraExtensions.ResizeNearestNeighbor(source, dstSize),
                ResamplingAlgorithm.SuperSampling => RendererBgraExtensions.ResizeSuperSampling(source, dstSize, gammaCorrectionProfile),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(algorithm, nameof(algorithm)),
            };

            // Parallelize splits rendering into tiles with the squarish strategy. Without it the
            // renderer runs on the calling thread.
            var finalRenderer = multiThreaded
                ? renderer.Parallelize(TilingStrategy.Squarish)
                : renderer;

            // isect.Location serves as the render offset, so the renderer produces the pixels at
            // that position of its full-size output, matching the slice being written.
            finalRenderer.Render(this.data.Slice(isect), isect.Location);
        }

        public void ClearWithCheckerboardPattern()
        {
            // Forwards to the two-argument overload with zero for both arguments.
            ClearWithCheckerboardPattern(0, 0);
        }

        /// <summary>
        /// Obsolete as a compile error. Code already built against it still gets a surface
        /// identical to the plain constructor, because the flags are never used.
        /// </summary>
        [Obsolete("The surfaceCreationFlags parameter is ignored. Use the constructor overload that does not take a SurfaceCreationFlags.", error: true)]
        public Surface(Size size, SurfaceCreationFlags surfaceCreationFlags)
         : this(size.Width, size.Height)
        {
        }

        [Obsolete("The surfaceCreationFlags parameter is ignored. Use the constructor overload that does not take a SurfaceCreationFlags.", error: true)]
        public Surface(SizeInt32 size, SurfaceCreationFlags surfaceCreationFlags)
         : this(size.Width, size.Height)
        {
        }

        [Obsolete("The surfaceCreationFlags parameter is ignored. Use the constructor overload that does not take a SurfaceCreationFlags.", error: true)]
        public Surface(int width, int height, SurfaceCreationFlags surfaceCreationFlags)
         : this(width, height)
        {
        }

        /// <summary>
        /// Old Clear overloads that take a color. They compile only as errors and forward unchanged
        /// to the matching Fill.
        /// </summary>
        [Obsolete("Use Fill() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear(Rectangle rect, ColorBgra color)
        {
            Fill(rect, color);
        }

        [Obsolete("Use Fill() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear(ColorBgra color)
        {
            Fill(color);
        }

        [Obsolete("Use Fill() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear(RectInt32 rect, ColorBgra color)
        {
            Fill(rect, color);
        }

        [Obsolete("Use Fill() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear(RectInt32[] scans, int startIndex, int length, ColorBgra color)
        {
            Fill(scans, startIndex, length, color);
        }

        [Obsolete("Use Fill() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear(RectInt32[] scans, ColorBgra color)
        {
            Fill(scans, color);
        }

        [Obsolete("Use Fill() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear(PdnRegion region, ColorBgra color)
        {
            Fill(region, color);
        }

        /// <summary>
        /// Forwards to GetPointUnchecked, so it has no bounds or disposal check.
        /// </summary>
        [Obsolete("Do not use this method", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public ColorBgra GetPointUnchecked(Point pt)
        {
            return GetPointUnchecked(pt.X, pt.Y);
        }

        /// <summary>
        /// Address-named entry points kept only as compile errors. Each forwards to the
        /// Pointer-named method with the same checking behavior.
        /// </summary>
        [Obsolete("Use GetPointPointer() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public ColorBgra* GetPointAddress(int x, int y)
        {
            return GetPointPointer(x, y);
        }

        [Obsolete("Use GetPointPointer() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public ColorBgra* GetPointAddress(Point pt)
        {
            return GetPointPointer(pt.X, pt.Y);
        }

        [Obsolete("Use GetPointPointerUnchecked() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public ColorBgra* GetPointAddressUnchecked(int x, int y)
        {
            return GetPointPointerUnchecked(x, y);
        }

        [Obsolete("Use GetPointPointerUnchecked() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public ColorBgra* GetPointAddressUnchecked(Point pt)
        {
            return GetPointAddressUnchecked(pt.X, pt.Y);
        }

        [Obsolete("Use GetRowPointer() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public ColorBgra* GetRowAddress(int y)
        {
            return GetRowPointer(y);
        }

        [Obsolete("Use GetRowPointerUnchecked() instead", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public ColorBgra* GetRowAddressUnchecked(int y)
        {
            return GetRowPointerUnchecked(y);
        }

        [Obsolete("Do not use this method", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public MemoryBlock GetRow(int y)
        {
            // Builds a child block over row y of scan0, spanning Width*4 bytes. y is range-checked
            // by GetRowByteOffset.
            return new MemoryBlock(scan0, GetRowByteOffset(y), Width * (long)sizeof(ColorBgra));
        }

        [Obsolete("Do not use this method", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public ref ColorBgra GetPointReference(Point pt)
        {
            // Both forward to the integer-coordinate reference methods with the point's X and Y.
            return ref GetPointReference(pt.X, pt.Y);
        }

        [Obsolete("Do not use this method", error: true), EditorBrowsable(EditorBrowsableState.Never)]
        public ref ColorBgra GetPointReferenceUnchecked(Point pt)
        {
            return ref GetPointReferenceUnchecked(pt.X, pt.Y);
        }

        private sealed partial class SurfaceBitmapProxy
            : ObjectRefProxy<Surface>,
              ILockedBitmap<ColorBgra32>
        {
            /// <summary>
            /// Presents the surface as a locked Bgra32 bitmap. Each member checks the proxy's own
            /// disposal and then reads straight from InnerRef, so Buffer is the surface's memory at
            /// its stride and nothing is copied up front.
            /// </summary>
            public SurfaceBitmapProxy(Surface innerRef, ObjectRefProxyOptions proxyOptions)
                : base(innerRef, proxyOptions)
            {
            }

            public PixelFormat PixelFormat
            {
                get
                {
                    VerifyNotDisposed();
                    // Fixed to Bgra32, the same layout the ColorBgra32 casts elsewhere rely on.
                    return PixelFormats.Bgra32;
                }
            }

            public SizeInt32 Size
            {
                get
                {
                    VerifyNotDisposed();
                    return InnerRef.Size;
                }
            }

            public Vector2Double Resolution
            {
                get
                {
                    VerifyNotDisposed();
                    // Fixed at 96 in both axes, the same value CreateSharedBitmap passes. Setting
                    // a resolution is not supported.
                    return new Vector2Double(96.0, 96.0);
                }

                set => throw new NotSupportedException();
            }

            public ColorBgra32* Buffer
            {
                get
                {
                    VerifyNotDisposed();
                    // Reads through Scan0, so a disposed surface throws here even if the proxy
                    // itself is still live.
                    return (ColorBgra32*)InnerRef.Scan0.VoidStar;
                }
            }

            public int BufferStride
            {
                get
                {
                    VerifyNotDisposed();
                    return InnerRef.Stride;
                }
            }

            public nuint BufferSize
            {
                get
                {
                    VerifyNotDisposed();
                    // The checked conversion of the block's long length to nuint throws
                    // OverflowException instead of wrapping.
                    return checked((nuint)InnerRef.Scan0.Length);
                }
            }

            /// <summary>
            /// Explicit interface forms forward to the public members, so each call runs the
            /// disposal check twice.
            /// </summary>
            Vector2Double IBitmapSource.Resolution
            {
                get
                {
                    VerifyNotDisposed();
                    return Resolution;
                }
            }

            void* IBitmapLock.Buffer
            {
                get
                {
                    VerifyNotDisposed();
                    return Buffer;
                }
            }

            public void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
            {                
                VerifyNotDisposed();

                // Converts the caller's buffer and optional srcRect into a destination region plus
                // the offset into the surface. Render then copies from the surface at that offset.
                var (srcRegion, dstOffset) = BitmapUtil.GetRegionForCopyPixels<ColorBgra>(
                    Size,
                    pBuffer,
                    bufferStride,
                    bufferSize,
                    in srcRect);

                InnerRef.Render(srcRegion, dstOffset);
            }

            void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
            {
                CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
            }

            IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
            {
                VerifyNotDisposed();
                // Forwards to this proxy's typed Lock after checking disposal.
                return Lock(rect, lockOptions);
            }

            public IPalette? GetPalette()
            {
                VerifyNotDisposed();

                // A direct-color Bgra32 bitmap has no palette, so the getter returns null and the
                // setter throws.
                return null;
            }

            public void SetPalette(IPalette palette)
            {
                VerifyNotDisposed();

                throw new NotSupportedException();
            }

            IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect)
            {
                // CreateWindow, both CreateClipper forms and IBitmapCreateWindow all return the
                // result of the same CreateWindow(rect) call.
                VerifyNotDisposed();
                return CreateWindow(rect);
            }

            public IBitmapSource<ColorBgra32> CreateClipper(RectInt32 rect)
            {
                VerifyNotDisposed();
                return CreateWindow(rect);
            }

            IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
            {
                VerifyNotDisposed();
                return CreateWindow(rect);
            }
        }
    }
}
