namespace PaintDotNet.Interop;

internal unsafe partial struct NativeAlloc<T>
{
    /// <summary>
    /// The allocation as a run of <see cref="Length"/> elements.
    /// </summary>
    public readonly ExtentPtr<T> Extent => new ExtentPtr<T>(Get(), checked((nint)this.Length));
}
