#nullable enable

namespace PaintDotNet;

/// <summary>
/// Lends the elements of a pooled native list as an extent (pointer and length) for as long as the
/// handle lives; disposing it hands the extent back to the list. The extent is valid only while the
/// list is neither grown nor disposed.
/// </summary>
internal unsafe ref struct ExtentPtrHandle<T>
    where T : unmanaged
{
    private Collections.PooledNativeList<T>? owner;
    private ExtentPtr<T> extent;

    public ExtentPtrHandle(Collections.PooledNativeList<T>? owner, ExtentPtr<T> extent)
    {
        this.owner = owner;
        this.extent = extent;
    }

    public readonly ExtentPtr<T> Extent => this.extent;

    public void Dispose()
    {
        this.extent = default;
        Collections.PooledNativeList<T>? localOwner = this.owner;
        this.owner = null;
        localOwner?.ReleaseExtent();
    }

    public static implicit operator ExtentPtr<T>(ExtentPtrHandle<T> handle) => handle.extent;
}
