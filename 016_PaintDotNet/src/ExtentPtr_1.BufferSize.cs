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
}
