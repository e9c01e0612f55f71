/*
 * A stack-only view of one row of unmanaged elements, held as a raw pointer, an element count and
 * the row's y coordinate. The view can be read as bounding pointers, an extent, a span or a
 * one-row region, and its elements can be visited by reference with foreach. It frees nothing, so
 * the memory behind the pointer must outlive the view.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

public readonly unsafe ref struct RegionRowPtr<T>
    where T : unmanaged
{
    private readonly T* ptr;
    private readonly int width;
    private readonly int y;

    public T* Ptr
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return this.ptr;
        }
    }

    public T* EndPtr
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Points one past the last element, so a width of 4 gives ptr + 4.
            return this.ptr + this.width;
        }
    }

    public int Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return this.y;
        }
    }

    public int Width
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return this.width;
        }
    }

    public ExtentPtr<T> Extent
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return ExtentPtr<T>.UncheckedCreate(this.ptr, this.width);
        }
    }

    public Span<T> Span => PaintDotNet.Span.Create(this.ptr, this.width);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal RegionRowPtr(T* ptr, int y, int width)
    {
        this.ptr = ptr;
        this.y = y;
        this.width = width;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator ExtentPtr<T>(RegionRowPtr<T> row)
    {
        return row.Extent;
    }

    public static implicit operator Span<T>(RegionRowPtr<T> row)
    {
        return row.Span;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator RegionPtr<T>(RegionRowPtr<T> row)
    {
        // With only one row, the stride is simply the row's byte length: 10 four-byte elements
        // give 40.
        return new RegionPtr<T>(row.Ptr, new(row.Width, 1), row.Width * sizeof(T));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public T* GetAddressOfElement(int x)
    {
        // The unsigned compare also rejects negative x, since -1 becomes a huge uint that is never
        // below width.
        if (unchecked((uint)x >= (uint)this.width))
        {
            ExceptionUtil.ThrowIndexOutOfRangeException();
        }

        return this.ptr + x;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Enumerator GetEnumerator() => new Enumerator(this.ptr, this.width);

    public ref struct Enumerator
    {
        private T* pCurrent;
        private int countLeft;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal Enumerator(T* ptr, int count)
        {
            // Starting one element early lets the first MoveNext land on element 0, so Current is
            // not valid before that first call.
            this.pCurrent = ptr - 1;
            this.countLeft = count;
        }

        public ref T Current => ref *this.pCurrent;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MoveNext()
        {
            int count = this.countLeft;

            // A width of 0 ends the loop at once.
            if (count > 0)
            {
                this.countLeft = count - 1;
                ++this.pCurrent;
                return true;
            }

            return false;
        }
    }
}
