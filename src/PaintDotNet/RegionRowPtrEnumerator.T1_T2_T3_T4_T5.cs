/*
 * Walks five, six or seven two-dimensional buffers row by row, all in lockstep. Each enumerator
 * keeps one current-row pointer and one byte stride per buffer, plus a row index and a width and
 * height shared by all buffers. The internal constructor places every pointer one stride before
 * its row 0 and sets the index to -1, so MoveNext must be called before any Current property is
 * read. Each successful MoveNext adds every stride to its pointer and raises the index by one. The
 * Current properties wrap a pointer with the row index and width as a RegionRowPtr, while the
 * CurrentPtr properties return the bare pointer.
 */
using PointerToolkit;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// As a ref struct it cannot be boxed, stored in a class field or captured by a lambda, so it can
/// only be held on the stack, for example as a local driving a row loop.
/// </summary>
public ref struct RegionRowPtrEnumerator<T1, T2, T3, T4, T5>
    where T1 : unmanaged
    where T2 : unmanaged
    where T3 : unmanaged
    where T4 : unmanaged
    where T5 : unmanaged
{
    /// <summary>
    /// Address of the current row in buffer 1; before the first successful MoveNext it points one
    /// stride before row 0 and does not address a valid row.
    /// </summary>
    private unsafe T1* pRowCurrent1;
    private unsafe T2* pRowCurrent2;
    private unsafe T3* pRowCurrent3;
    private unsafe T4* pRowCurrent4;
    private unsafe T5* pRowCurrent5;
    /// <summary>
    /// Row index: -1 before the first MoveNext, then 0 through height - 1 while MoveNext keeps
    /// returning true.
    /// </summary>
    private int y;

    /// <summary>
    /// One width shared by all five buffers; it is only passed into RegionRowPtr and Width and
    /// plays no part in the pointer arithmetic.
    /// </summary>
    private readonly int width;
    /// <summary>
    /// Number of rows to visit; MoveNext stops once the next index would reach this value.
    /// </summary>
    private readonly int height;
    /// <summary>
    /// Byte distance between rows of buffer 1; each buffer has its own stride, so buffers with
    /// different element sizes or row padding can be walked together.
    /// </summary>
    private readonly int stride1;
    private readonly int stride2;
    private readonly int stride3;
    private readonly int stride4;
    private readonly int stride5;

    /// <summary>
    /// Stores each pointer backed off by one stride so that the first MoveNext, which adds the
    /// stride, lands exactly on row 0. Example: pRow0_1 at address P with stride1 4096 is stored as
    /// P - 4096, and the first MoveNext gives P with y 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe RegionRowPtrEnumerator(
        int width,
        int height,
        T1* pRow0_1, int stride1,
        T2* pRow0_2, int stride2,
        T3* pRow0_3, int stride3,
        T4* pRow0_4, int stride4,
        T5* pRow0_5, int stride5)
    {
        this.width = width;
        this.height = height;
        this.y = -1;

        // The offset is in bytes, not elements, matching the byte offset that MoveNext adds back.
        this.pRowCurrent1 = UnsafePtr.SubtractByteOffset(pRow0_1, stride1);
        this.stride1 = stride1;

        this.pRowCurrent2 = UnsafePtr.SubtractByteOffset(pRow0_2, stride2);
        this.stride2 = stride2;

        this.pRowCurrent3 = UnsafePtr.SubtractByteOffset(pRow0_3, stride3);
        this.stride3 = stride3;

        this.pRowCurrent4 = UnsafePtr.SubtractByteOffset(pRow0_4, stride4);
        this.stride4 = stride4;

        this.pRowCurrent5 = UnsafePtr.SubtractByteOffset(pRow0_5, stride5);
        this.stride5 = stride5;
    }

    /// <summary>
    /// Reads -1 until MoveNext first succeeds; after MoveNext returns false it still holds the last
    /// valid row index.
    /// </summary>
    public readonly int CurrentY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.y;
    }

    /// <summary>
    /// Pairs the current row pointer with the row index and the shared width; it is only meaningful
    /// after MoveNext has returned true.
    /// </summary>
    public readonly unsafe RegionRowPtr<T1> Current1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent1, this.y, this.width);
    }

    /// <summary>
    /// Bare start address of the current row in buffer 1, with no width or index attached.
    /// </summary>
    public readonly unsafe T1* 
        CurrentPtr1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent1;
    }

    public readonly unsafe RegionRowPtr<T2> Current2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent2, this.y, this.width);
    }

    public readonly unsafe T2* CurrentPtr2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent2;
    }

    public readonly unsafe RegionRowPtr<T3> Current3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent3, this.y, this.width);
    }

    public readonly unsafe T3* CurrentPtr3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent3;
    }

    public readonly unsafe RegionRowPtr<T4> Current4
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent4, this.y, this.width);
    }

    public readonly unsafe T4* CurrentPtr4
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent4;
    }

    public readonly unsafe RegionRowPtr<T5> Current5
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent5, this.y, this.width);
    }

    public readonly unsafe T5* CurrentPtr5
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent5;
    }

    /// <summary>
    /// The same value that every Current property passes to RegionRowPtr.
    /// </summary>
    public readonly int Width
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.width;
    }

    /// <summary>
    /// Computes the next index first and changes nothing if it is out of range, so after a false
    /// return the index and pointers stay on the last row and later calls keep returning false.
    /// Example with height 3: calls one to three return true with y 0, 1 and 2; the fourth computes
    /// newY 3, which is not below 3, and returns false. A height of 0 or less makes the first call
    /// return false.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe bool MoveNext()
    {
        int newY = this.y + 1;

        if (newY < this.height)
        {
            this.y = newY;
            // Every pointer advances in the same call, so all buffers always sit on the same row
            // index.
            this.pRowCurrent1 = UnsafePtr.AddByteOffset(this.pRowCurrent1, this.stride1);
            this.pRowCurrent2 = UnsafePtr.AddByteOffset(this.pRowCurrent2, this.stride2);
            this.pRowCurrent3 = UnsafePtr.AddByteOffset(this.pRowCurrent3, this.stride3);
            this.pRowCurrent4 = UnsafePtr.AddByteOffset(this.pRowCurrent4, this.stride4);
            this.pRowCurrent5 = UnsafePtr.AddByteOffset(this.pRowCurrent5, this.stride5);
            return true;
        }
        else
        {
            return false;
        }
    }
}

/// <summary>
/// The same lockstep row enumerator as the five-buffer form, with a sixth buffer added;
/// construction, the Current properties and stepping follow the same rules.
/// </summary>
public ref struct RegionRowPtrEnumerator<T1, T2, T3, T4, T5, T6>
    where T1 : unmanaged
    where T2 : unmanaged
    where T3 : unmanaged
    where T4 : unmanaged
    where T5 : unmanaged
    where T6 : unmanaged
{
    private unsafe T1* pRowCurrent1;
    private unsafe T2* pRowCurrent2;
    private unsafe T3* pRowCurrent3;
    private unsafe T4* pRowCurrent4;
    private unsafe T5* pRowCurrent5;
    /// <summary>
    /// Current-row address in buffer 6, placed and advanced exactly like the other five.
    /// </summary>
    private unsafe T6* pRowCurrent6;
    private int y;

    private readonly int width;
    private readonly int height;
    private readonly int stride1;
    private readonly int stride2;
    private readonly int stride3;
    private readonly int stride4;
    private readonly int stride5;
    /// <summary>
    /// Byte stride of buffer 6, independent of the other strides.
    /// </summary>
    private readonly int stride6;

    /// <summary>
    /// Backs each of the six pointers off by its own stride and starts the index at -1, so no
    /// Current value is valid until MoveNext returns true.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe RegionRowPtrEnumerator(
        int width,
        int height,
        T1* pRow0_1, int stride1,
        T2* pRow0_2, int stride2,
        T3* pRow0_3, int stride3,
        T4* pRow0_4, int stride4,
        T5* pRow0_5, int stride5,
        T6* pRow0_6, int stride6)
    {
        this.width = width;
        this.height = height;
        this.y = -1;

        this.pRowCurrent1 = UnsafePtr.SubtractByteOffset(pRow0_1, stride1);
        this.stride1 = stride1;

        this.pRowCurrent2 = UnsafePtr.SubtractByteOffset(pRow0_2, stride2);
        this.stride2 = stride2;

        this.pRowCurrent3 = UnsafePtr.SubtractByteOffset(pRow0_3, stride3);
        this.stride3 = stride3;

        this.pRowCurrent4 = UnsafePtr.SubtractByteOffset(pRow0_4, stride4);
        this.stride4 = stride4;

        this.pRowCurrent5 = UnsafePtr.SubtractByteOffset(pRow0_5, stride5);
        this.stride5 = stride5;

        // Without this back-off, the first MoveNext would skip row 0 of buffer 6 and leave it one
        // row ahead of the others.
        this.pRowCurrent6 = UnsafePtr.SubtractByteOffset(pRow0_6, stride6);
        this.stride6 = stride6;
    }

    /// <summary>
    /// Reads -1 before the first successful MoveNext and keeps the last row index once iteration
    /// has ended.
    /// </summary>
    public readonly int CurrentY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.y;
    }

    public readonly unsafe RegionRowPtr<T1> Current1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent1, this.y, this.width);
    }

    public readonly unsafe T1* CurrentPtr1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent1;
    }

    public readonly unsafe RegionRowPtr<T2> Current2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent2, this.y, this.width);
    }

    public readonly unsafe T2* CurrentPtr2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent2;
    }

    public readonly unsafe RegionRowPtr<T3> Current3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent3, this.y, this.width);
    }

    public readonly unsafe T3* CurrentPtr3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent3;
    }

    public readonly unsafe RegionRowPtr<T4> Current4
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent4, this.y, this.width);
    }

    public readonly unsafe T4* CurrentPtr4
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent4;
    }

    public readonly unsafe RegionRowPtr<T5> Current5
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent5, this.y, this.width);
    }

    public readonly unsafe T5* CurrentPtr5
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent5;
    }

    /// <summary>
    /// Built from buffer 6's pointer but with the same row index and width as the other five.
    /// </summary>
    public readonly unsafe RegionRowPtr<T6> Current6
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent6, this.y, this.width);
    }

    public readonly unsafe T6* CurrentPtr6
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent6;
    }

    public readonly int Width
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.width;
    }

    /// <summary>
    /// Same bounds check as the five-buffer MoveNext: with height h it returns true exactly h
    /// times, then false without moving any pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe bool MoveNext()
    {
        int newY = this.y + 1;

        if (newY < this.height)
        {
            this.y = newY;
            this.pRowCurrent1 = UnsafePtr.AddByteOffset(this.pRowCurrent1, this.stride1);
            this.pRowCurrent2 = UnsafePtr.AddByteOffset(this.pRowCurrent2, this.stride2);
            this.pRowCurrent3 = UnsafePtr.AddByteOffset(this.pRowCurrent3, this.stride3);
            this.pRowCurrent4 = UnsafePtr.AddByteOffset(this.pRowCurrent4, this.stride4);
            this.pRowCurrent5 = UnsafePtr.AddByteOffset(this.pRowCurrent5, this.stride5);
            // Buffer 6 advances by its own stride, so its rows can be spaced differently from the
            // other buffers.
            this.pRowCurrent6 = UnsafePtr.AddByteOffset(this.pRowCurrent6, this.stride6);
            return true;
        }
        else
        {
            return false;
        }
    }
}

/// <summary>
/// Seven-buffer form of the same lockstep row enumerator; the one shared width and height cover all
/// seven buffers.
/// </summary>
public ref struct RegionRowPtrEnumerator<T1, T2, T3, T4, T5, T6, T7>
    where T1 : unmanaged
    where T2 : unmanaged
    where T3 : unmanaged
    where T4 : unmanaged
    where T5 : unmanaged
    where T6 : unmanaged
    where T7 : unmanaged
{
    private unsafe T1* pRowCurrent1;
    private unsafe T2* pRowCurrent2;
    private unsafe T3* pRowCurrent3;
    private unsafe T4* pRowCurrent4;
    private unsafe T5* pRowCurrent5;
    private unsafe T6* pRowCurrent6;
    /// <summary>
    /// Current-row address in buffer 7, kept on the same row index as the other six.
    /// </summary>
    private unsafe T7* pRowCurrent7;
    private int y;

    private readonly int width;
    private readonly int height;
    private readonly int stride1;
    private readonly int stride2;
    private readonly int stride3;
    private readonly int stride4;
    private readonly int stride5;
    private readonly int stride6;
    /// <summary>
    /// Byte stride of buffer 7; in the constructor it is first subtracted, then added back by each
    /// successful MoveNext.
    /// </summary>
    private readonly int stride7;

    /// <summary>
    /// Sets up all seven pointers one stride before row 0 with the index at -1. Example: stride7 of
    /// -2048 stores pRow0_7 + 2048, and the first MoveNext subtracts 2048 again to return to
    /// pRow0_7.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal unsafe RegionRowPtrEnumerator(
        int width,
        int height,
        T1* pRow0_1, int stride1,
        T2* pRow0_2, int stride2,
        T3* pRow0_3, int stride3,
        T4* pRow0_4, int stride4,
        T5* pRow0_5, int stride5,
        T6* pRow0_6, int stride6,
        T7* pRow0_7, int stride7)
    {
        this.width = width;
        this.height = height;
        this.y = -1;

        this.pRowCurrent1 = UnsafePtr.SubtractByteOffset(pRow0_1, stride1);
        this.stride1 = stride1;

        this.pRowCurrent2 = UnsafePtr.SubtractByteOffset(pRow0_2, stride2);
        this.stride2 = stride2;

        this.pRowCurrent3 = UnsafePtr.SubtractByteOffset(pRow0_3, stride3);
        this.stride3 = stride3;

        this.pRowCurrent4 = UnsafePtr.SubtractByteOffset(pRow0_4, stride4);
        this.stride4 = stride4;

        this.pRowCurrent5 = UnsafePtr.SubtractByteOffset(pRow0_5, stride5);
        this.stride5 = stride5;

        this.pRowCurrent6 = UnsafePtr.SubtractByteOffset(pRow0_6, stride6);
        this.stride6 = stride6;

        // Buffer 7 gets the same one-stride back-off as the others, so the first MoveNext brings
        // it onto row 0 at the same time.
        this.pRowCurrent7 = UnsafePtr.SubtractByteOffset(pRow0_7, stride7);
        this.stride7 = stride7;
    }

    /// <summary>
    /// Reads -1 before iteration starts and holds the final row index after MoveNext has returned
    /// false.
    /// </summary>
    public readonly int CurrentY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.y;
    }

    public readonly unsafe RegionRowPtr<T1> Current1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent1, this.y, this.width);
    }

    public readonly unsafe T1* CurrentPtr1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent1;
    }

    public readonly unsafe RegionRowPtr<T2> Current2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent2, this.y, this.width);
    }

    public readonly unsafe T2* CurrentPtr2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent2;
    }

    public readonly unsafe RegionRowPtr<T3> Current3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent3, this.y, this.width);
    }

    public readonly unsafe T3* CurrentPtr3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent3;
    }

    public readonly unsafe RegionRowPtr<T4> Current4
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent4, this.y, this.width);
    }

    public readonly unsafe T4* CurrentPtr4
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent4;
    }

    public readonly unsafe RegionRowPtr<T5> Current5
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent5, this.y, this.width);
    }

    public readonly unsafe T5* CurrentPtr5
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent5;
    }

    public readonly unsafe RegionRowPtr<T6> Current6
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent6, this.y, this.width);
    }

    public readonly unsafe T6* CurrentPtr6
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent6;
    }

    /// <summary>
    /// Wraps buffer 7's current row together with the shared index and width.
    /// </summary>
    public readonly unsafe RegionRowPtr<T7> Current7
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(this.pRowCurrent7, this.y, this.width);
    }

    /// <summary>
    /// Bare pointer to buffer 7's current row, valid only while the last MoveNext returned true.
    /// </summary>
    public readonly unsafe T7* CurrentPtr7
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.pRowCurrent7;
    }

    public readonly int Width
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.width;
    }

    /// <summary>
    /// Moves all seven buffers to the next row, or returns false and leaves the state unchanged
    /// once the index would reach height.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe bool MoveNext()
    {
        int newY = this.y + 1;

        if (newY < this.height)
        {
            this.y = newY;
            this.pRowCurrent1 = UnsafePtr.AddByteOffset(this.pRowCurrent1, this.stride1);
            this.pRowCurrent2 = UnsafePtr.AddByteOffset(this.pRowCurrent2, this.stride2);
            this.pRowCurrent3 = UnsafePtr.AddByteOffset(this.pRowCurrent3, this.stride3);
            this.pRowCurrent4 = UnsafePtr.AddByteOffset(this.pRowCurrent4, this.stride4);
            this.pRowCurrent5 = UnsafePtr.AddByteOffset(this.pRowCurrent5, this.stride5);
            this.pRowCurrent6 = UnsafePtr.AddByteOffset(this.pRowCurrent6, this.stride6);
            // Buffer 7 moves last, but all seven pointers change in this one call before it
            // returns true.
            this.pRowCurrent7 = UnsafePtr.AddByteOffset(this.pRowCurrent7, this.stride7);
            return true;
        }
        else
        {
            return false;
        }
    }
}
