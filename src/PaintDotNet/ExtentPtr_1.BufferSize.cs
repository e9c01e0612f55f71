using System.Runtime.CompilerServices;

namespace PaintDotNet;

public readonly unsafe partial struct ExtentPtr<T>
{
    /// <summary>
    /// The size of the extent in bytes: its length times the size of one element (as
    /// RegionPtr's BufferSize, for a single row).
    /// </summary>
    public nint BufferSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (nint)this.length * sizeof(T);
    }

    /// <summary>The element at <paramref name="index"/> (a native-sized index), checked against the length.</summary>
    public ref T this[nint index]
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            if (unchecked((nuint)index >= (nuint)this.length))
            {
                throw new System.IndexOutOfRangeException();
            }

            return ref this.ptr[index];
        }
    }
}
