using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using PointerToolkit;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
    /// <summary>
    /// Provides an abstraction over an arbitrary region of memory.
    /// </summary>
    /// <typeparam name="T">The type of values contained in this region.</typeparam>
    [StructLayout(LayoutKind.Auto)]
    [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "wtf? what access isn't already ordered?")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "wtf? what access isn't already ordered?")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "wtf? what access isn't already ordered?")]
    public readonly partial struct RegionPtr<T>
        : IEquatable<RegionPtr<T>>
        where T : unmanaged
    {
        /// <summary>
        /// The public constructors require a non-negative width and height, a non-null ptr, and a
        /// stride of at least Width * sizeof(T) bytes. The private constructors and CreateUnchecked
        /// do not check any of this, so their callers must already meet those rules. Owner may be
        /// null and is not compared by ==.
        /// </summary>
        private readonly object? owner;
        private readonly unsafe T* ptr;
        private readonly SizeInt32 size;
        /// <summary>
        /// Bytes from the start of one row to the start of the next, not a count of elements. It is
        /// stored unsigned, and the public constructors reject negative values.
        /// </summary>
        private readonly uint stride;

        /// <summary>
        /// Gets the empty RegionPtr{TValue}, i.e. a surface with zero width and zero height.
        /// </summary>
        public static RegionPtr<T> Empty
        {
            // default has a null ptr, a zero size and a zero stride.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => default;
        }

        /// <summary>
        /// Gets the object that owns the underlying memory, if any. This is not reliable for user code.
        /// </summary>
        internal object? Owner
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => owner;
        }

        /// <summary>
        /// Breaks into the debugger when the owner reports itself disposed, which means this view
        /// has outlived its memory. Because of Conditional, calls and their arguments are removed
        /// from builds without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "Localized use of a private member that we don't want self-documenting.")]
        private void AssertOwnerNotDisposed()
        {
            if (owner is IIsDisposed isDisposed && isDisposed.IsDisposed)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Gets the address of row 0.
        /// </summary>
        public unsafe T* Ptr
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ptr;
            }
        }

        /// <summary>
        /// Gets the rows of this RegionPtr{TValue} suitable for enumeration via a foreach statement.
        /// </summary>
        public unsafe RegionRowPtrCollection<T> Rows
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new RegionRowPtrCollection<T>(ptr, Width, Height, Stride);
            }
        }

        /// <summary>
        /// Gets the first row of this RegionPtr{TValue}.
        /// </summary>
        public unsafe RegionRowPtr<T> Row0
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new RegionRowPtr<T>(ptr, 0, Width);
            }
        }

        /// <summary>
        /// Gets the dimensions, in elements, of the buffer that this RegionPtr{TValue} represents.
        /// </summary>
        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(Width, Height);
        }

        internal RectInt32 Bounds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(Point2Int32.Zero, Size);
        }

        /// <summary>
        /// Gets the width, in elements, of the buffer that this RegionPtr{TValue} represents.
        /// </summary>
        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.size.width;
        }

        /// <summary>
        /// Gets the height, in elements, of the buffer that this RegionPtr{TValue} represents.
        /// </summary>
        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.size.height;
        }

        /// <summary>
        /// Gets the number of elements in the buffer that this RegionPtr{TValue} represents.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "INamedCollection interface support")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "INamedCollection interface support")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "INamedCollection interface support")]
        public nint Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (nint)this.size.Area;
        }

        /// <summary>
        /// Gets the number of bytes in each row of the buffer that this RegionPtr{TValue} represents. It will be greater than or equal
        /// to <see cref="RegionPtr{T}.Width"/> multiplied by the element size.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "'stride' is well-known to mean 'bytes per row'")]
        public int Stride
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (int)stride;
        }

        /// <summary>
        /// A convenience property to see how many bytes are in between each row, i.e. <code>Stride - (Width * ElementSize)</code>.
        /// </summary>
        public unsafe int Margin
        {
            // Example: 10 four-byte elements with a 48-byte stride use 40 bytes per row, leaving a
            // margin of 8.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Stride - (Width * sizeof(T));
        }

        /// <summary>
        /// Gets a value indicating whether or not this buffer is 'contiguous', i.e. whether <see cref="RegionPtr{T}.Stride"/> is the same as <see cref="RegionPtr{T}.Width"/> multiplied by the element size.
        /// </summary>
        public unsafe bool IsContiguous
        {
            // The default empty region, with width 0 and stride 0, counts as contiguous.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (int)this.stride == Width * sizeof(T);
        }

        /// <summary>
        /// Gets a value that indicates whether this RegionPtr{TValue} has no area.
        /// </summary>
        public bool IsEmpty
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => !size.HasArea;
        }

        /// <summary>
        /// Gets the underlying memory of this RegionPtr{}
        /// </summary>
        /// <exception cref="InvalidOperationException">this region is not contiguous</exception>
        public unsafe ExtentPtr<T> ContiguousExtent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                if (!IsContiguous)
                {
                    ExceptionUtil.ThrowInvalidOperationException();
                }

                // This is only valid because there are no gaps between rows. Otherwise Count
                // elements read from ptr would run into margin bytes and stop short of the later
                // rows.
                return ExtentPtr<T>.UncheckedCreate(ptr, Count);
            }
        }

        /// <summary>
        /// Gets the size of each element in bytes.
        /// </summary>
        public unsafe int ElementSize
            => sizeof(T);

        /// <summary>
        /// Gets the total size of the buffer represented by this RegionPtr{TValue}, from first byte to last.
        /// </summary>
        public unsafe nint BufferSize
        {
            // The last row contributes only its used bytes, not a full stride. Example: height 3,
            // stride 48 and 10 four-byte elements give 48 * 2 + 40 = 136 bytes.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((nint)this.stride * (Height - 1)) + (Width * (nint)sizeof(T));
        }

        /// <summary>
        /// Gets the byte extent of the buffer represented by this RegionPtr{TValue}, from first byte to last.
        /// </summary>
        public unsafe ExtentPtr<byte> BufferExtent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ExtentPtr<byte>.UncheckedCreate((byte*)Ptr, BufferSize);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionPtr{TValue}"/> class.
        /// </summary>
        /// <param name="ptr">Value that <see cref="RegionPtr{TValue}.Ptr"/> will be set to.</param>
        /// <param name="size">Value that <see cref="RegionPtr{TValue}.Size"/> will be set to.</param>
        /// <param name="stride">Value that <see cref="RegionPtr{TValue}.Stride"/> will be set to.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe RegionPtr(T* ptr, SizeInt32 size, int stride)
            : this(null, ptr, size, stride)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionPtr{TValue}"/> class.
        /// </summary>
        /// <param name="ptr">Value that <see cref="RegionPtr{TValue}.Ptr"/> will be set to.</param>
        /// <param name="width">The width of <see cref="RegionPtr{TValue}.Size"/>.</param>
        /// <param name="height">The height of <see cref="RegionPtr{TValue}.Size"/>.</param>
        /// <param name="stride">Value that <see cref="RegionPtr{TValue}.Stride"/> will be set to.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe RegionPtr(T* ptr, int width, int height, int stride)
            : this(null, ptr, width, height, stride)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe RegionPtr(object? owner, T* ptr, SizeInt32 size, int stride)
        {
            // The width and height are checked before the multiply below, so a negative width is
            // reported as such rather than through the stride comparison.
            Validate.IsNotNegative(size.width, "size.width");
            Validate.IsNotNegative(size.height, "size.height");
            // checked makes a row whose byte count exceeds int.MaxValue throw OverflowException.
            // Without it the count would wrap to a small value that a short stride could pass.
            Validate.IsGreaterThanOrEqualTo(stride, checked(size.width * sizeof(T)), nameof(stride));

            this.owner = owner;
            this.ptr = Validate.IsNotNull(ptr, nameof(ptr));
            this.size = size;
            this.stride = checked((uint)stride);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe RegionPtr(object? owner, T* ptr, int width, int height, int stride)
            : this(owner, ptr, new SizeInt32(width, height), stride)
        {
        }

        /// <summary>
        /// Does no validation. It is reached by CreateUnchecked and by every call that passes the
        /// stored uint stride, including the slicing methods below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe RegionPtr(object? owner, T* ptr, SizeInt32 size, uint stride)
        {
            this.owner = owner;
            this.ptr = ptr;
            this.size = size;
            this.stride = stride;
        }

        /// <summary>
        /// Each uint is reinterpreted as int without a check, so values above int.MaxValue become
        /// negative widths or heights.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe RegionPtr(object? owner, T* ptr, uint width, uint height, uint stride)
            : this(
                  owner,
                  ptr,
                  new SizeInt32()
                  {
                      width = unchecked((int)width),
                      height = unchecked((int)height)
                  },
                  stride)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe RegionPtr<T> CreateUnchecked(object? owner, T* ptr, SizeInt32 size, uint stride)
            => new(owner, ptr, size, stride);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe RegionPtr<T> CreateUnchecked(object? owner, T* ptr, uint width, uint height, uint stride)
            => new(owner, ptr, width, height, stride);

        /// <summary>
        /// Converts this RegionPtr as if it were a generic struct array of a different type.
        /// </summary>
        /// <typeparam name="U">The resulting type of the RegionPtr{T2}.</typeparam>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe RegionPtr<U> Cast<U>()
            where U : unmanaged
        {
            // With equal element sizes the width in elements does not change, so the whole struct,
            // owner included, is reused bit for bit.
            if (sizeof(U) == sizeof(T))
            {
                return Unsafe.BitCast<RegionPtr<T>, RegionPtr<U>>(this);
            }
            else
            {
                // The row byte count is computed in long and divided by the new element size,
                // dropping any remainder. Example: 10 four-byte elements are 40 bytes, which gives
                // width 40 for a 1-byte U or 2 for a 16-byte U. checked turns a result above
                // int.MaxValue into OverflowException.
                int newWidth = checked((int)((size.Width * (long)sizeof(T)) / sizeof(U)));
                // Passing the uint stride selects the private constructor, which does not
                // validate. Height, owner and the stride in bytes carry over unchanged.
                return new RegionPtr<U>(owner, (U*)ptr, new SizeInt32(newWidth, size.Height), stride);
            }
        }

        /// <summary>
        /// Clears the region, i.e. sets all components to zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            // A contiguous region is cleared in one call. Otherwise the bytes between rows are
            // left alone, since they may belong to other data, such as the rest of a larger region
            // this one was sliced from.
            if (this.IsContiguous)
            {
                this.ContiguousExtent.Clear();
            }
            else
            {
                this.ClearByRows();
            }
        }

        private unsafe void ClearByRows()
        {
            T* p = this.ptr;
            uint byteStride = this.stride;
            uint rowBytes = unchecked((uint)(this.Width * sizeof(T)));
            uint h = unchecked((uint)this.Height);

            for (uint y = 0; y < h; ++y)
            {
                BufferUtil.Clear(p, rowBytes);
                // Steps by the stride in bytes, so the Margin bytes after each row are never
                // written.
                p = UnsafePtr.AddByteOffset(p, byteStride);
            }
        }

        /// <summary>
        /// Copies the contents of this region to the specified destination. The destination
        /// must be at least as large as this one.
        /// </summary>
        /// <param name="dst">The destination to copy to.</param>
        /// <exception cref="ArgumentException">dst was smaller than this region</exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyTo(RegionPtr<T> dst)
        {
            // Only this region's Width by Height block is copied. Any extra columns and rows of
            // dst are left as they were.
            if (dst.Width < this.Width || dst.Height < this.Height)
            {
                ExceptionUtil.ThrowArgumentException();
            }

            this.CopyToUnchecked(dst);
        }

        private unsafe void CopyToUncheckedByRows(RegionPtr<T> dst)
        {
            T* src = this.ptr;
            T* dstPtr = dst.ptr;
            // Each side advances by its own stride, so source and destination may have different
            // strides.
            uint sByteStride = this.stride;
            uint dByteStride = dst.stride;
            uint rowBytes = unchecked((uint)(this.Width * sizeof(T)));
            uint h = unchecked((uint)this.Height);

            for (uint y = 0; y < h; ++y)
            {
                BufferUtil.Copy(dstPtr, src, rowBytes);
                src = UnsafePtr.AddByteOffset(src, sByteStride);
                dstPtr = UnsafePtr.AddByteOffset(dstPtr, dByteStride);
            }
        }

        /// <summary>
        /// Determines if this RegionPtr is equal to an object.
        /// </summary>
        /// <param name="obj">The object to compare against.</param>
        /// <returns>True if it's the same RegionPtr.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(in this, obj);

        /// <summary>
        /// Determines if two RegionPtrs are equal.
        /// </summary>
        /// <param name="region1">The first RegionPtr to compare.</param>
        /// <param name="region2">The second RegionPtr to compare.</param>
        /// <returns>True if they are equal.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe bool operator ==(in RegionPtr<T> region1, in RegionPtr<T> region2) => 
            region1.ptr == region2.ptr &&
            region1.size == region2.size &&
            region1.stride == region2.stride;

        /// <summary>
        /// Fills all bits of every element in this buffer with the specified value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(T value)
        {
            // As in Clear, the non-contiguous path writes only the Width elements of each row and
            // leaves the margins untouched.
            if (this.IsContiguous)
            {
                this.ContiguousExtent.Fill(value);
            }
            else
            {
                this.FillByRows(value);
            }
        }

        private unsafe void FillByRows(T value)
        {
            T* p = this.ptr;
            uint byteStride = this.stride;
            uint w = unchecked((uint)this.Width);
            uint h = unchecked((uint)this.Height);

            for (uint y = 0; y < h; ++y)
            {
                // The count passed here is in elements, whereas ClearByRows passes a byte count.
                BufferUtil.BitwiseFill(p, value, w);
                p = UnsafePtr.AddByteOffset(p, byteStride);
            }
        }

        /// <summary>
        /// Gets the address of the first element of the specified row.
        /// </summary>
        /// <param name="y">The row.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe T* GetAddressOfRow(int y)
        {
            this.VerifyRow(y);
            return GetAddressOfRowUnchecked(y);
        }

        /// <summary>
        /// Gets the address of the first element of the specified row.
        /// </summary>
        /// <param name="y">The row.</param>
        /// <remarks>This method does not verify any bounds of the memory block.</remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe T* GetAddressOfRowUnchecked(int y)
        {
            // y * stride is computed in nint so that a large offset does not overflow int.
            // Example: y = 3 with a 48-byte stride is 144 bytes past ptr.
            return (T*)((nuint)this.ptr + (nuint)(y * (nint)this.stride));
        }

        /// <summary>
        /// Gets the address of the specified element.
        /// </summary>
        /// <param name="x">The column.</param>
        /// <param name="y">The row.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe T* GetAddressOfElement(int x, int y)
        {
            this.VerifyOffset(x, y);
            return GetAddressOfElementUnchecked(x, y);
        }

        /// <summary>
        /// Gets the address of the specified element.
        /// </summary>
        /// <param name="pt">The offsets.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe T* GetAddressOfElement(Point2Int32 pt) => GetAddressOfElement(pt.x, pt.y);

        /// <summary>
        /// Gets the address of the specified element.
        /// </summary>
        /// <param name="x">The column.</param>
        /// <param name="y">The row.</param>
        /// <remarks>This method does not verify any bounds of the memory block.</remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe T* GetAddressOfElementUnchecked(int x, int y)
        {
            // Adding to a T* scales x by sizeof(T). With 4-byte elements, x = 2 is 8 bytes into
            // the row.
            return GetAddressOfRowUnchecked(y) + x;
        }

        /// <summary>
        /// Gets the address of the specified element.
        /// </summary>
        /// <param name="pt">The offsets.</param>
        /// <remarks>This method does not verify any bounds of the memory block.</remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe T* GetAddressOfElementUnchecked(Point2Int32 pt) => GetAddressOfElementUnchecked(pt.x, pt.y);

        /// <summary>
        /// Returns a new RegionPtr{TValue} that is a rectangular slice of this RegionPtr{TValue}.
        /// </summary>
        /// <param name="bounds">The bounds of this RegionPtr{TValue} that will become the resulting RegionPtr{TValue}'s bounds.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe RegionPtr<T> Slice(RectInt32 bounds)
        {
            // This check is the only validation here, because the constructor below receives the
            // uint stride and does not validate.
            if (!Bounds.Contains(bounds))
                return SliceError(bounds);

            // The slice keeps the parent's stride, so it is not contiguous whenever it is narrower
            // than a full row. The owner carries over.
            return new(owner, GetAddressOfElementUnchecked(bounds.x, bounds.y), bounds.Size, this.stride);
        }

        /// <summary>
        /// Throwing from a separate method keeps the inlined Slice small. The return type only
        /// exists so that Slice can write return.
        /// </summary>
        [DoesNotReturn]
        private RegionPtr<T> SliceError(RectInt32 bounds)
        {
            throw new ArgumentOutOfRangeException($"{nameof(bounds)} ({bounds}) is not valid within this.Bounds ({Bounds})");
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe RegionPtr<T> SliceRows(int y, int height)
        {
            this.VerifyRowRange(y, height);
            // Rows keep their full width and the parent's stride; only the start address and the
            // height change.
            return new(owner, this.GetAddressOfRowUnchecked(y), new SizeInt32(this.Width, height), this.stride);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe RegionPtr<T> SliceColumns(int x, int width)
        {
            this.VerifyColumnRange(x, width);
            // ptr + x moves by x elements, not bytes. With the stride unchanged, the chosen
            // columns line up in every row.
            return new(owner, ptr + x, new SizeInt32(width, Height), this.stride);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe RegionPtr<U> SliceByBytesCast<U>(nint row0ByteOffset, int width)
            where U : unmanaged
        {
            // The limit is the used bytes of a row, Width * sizeof(T), not Stride, so the slice
            // cannot reach margin bytes.
            nint rowStride = this.Width * (nint)sizeof(T);
            nint subsliceBytes = width * (nint)sizeof(U);

            // Example: 10 four-byte elements give 40 bytes. Offset 8 with 16 two-byte elements
            // ends at 40 and fits; 17 would end at 42 and throw.
            if (row0ByteOffset < 0 || width < 0 || (row0ByteOffset + subsliceBytes) > rowStride)
            {
                ThrowSliceByBytesCastError(row0ByteOffset, width);
            }

            // The byte offset is applied once, to row 0. Later rows follow from the unchanged
            // stride.
            U* p = (U*)((nint)this.ptr + row0ByteOffset);
            // Height is kept, and width is counted in U elements.
            return new(owner, p, new SizeInt32(width, this.Height), this.stride);
        }

        [DoesNotReturn]
        private unsafe void ThrowSliceByBytesCastError(nint row0ByteOffset, int width)
        {
            throw new ArgumentOutOfRangeException($"the region sliced at {nameof(row0ByteOffset)} ({row0ByteOffset}) with {nameof(width)} ({width}) does not fit within this region's rows (width {this.Width}, stride {this.Stride}, element size {sizeof(T)})");
        }
    }
}
