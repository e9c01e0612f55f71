/*
 * Pins managed objects, typically strings, so native code can be given stable addresses for them.
 * Create fills one slot per string, GetAddressOf returns the pinned address, and Dispose returns
 * every GCHandle to the shared pool and frees the native slot array.
 */
using System;
using System.Runtime.InteropServices;
using PaintDotNet.Collections;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal static class PinnedArray
{
    public static PinnedArray<string, char> Create(
        ReadOnlySpan<string> strings)
    {
        var pa = new PinnedArray<string, char>(strings.Length);
        for (int i = 0; i < strings.Length; ++i)
        {
            pa[i] = strings[i];
        }

        return pa;
    }
}

internal ref struct PinnedArray<T, TPtr>
    : IDisposable
    where T : class
    where TPtr : unmanaged
{
    private NativeAlloc<GCHandleT<T>> handles;

    public PinnedArray(int length)
    {
        // The slots are zeroed first, and each one gets a pinned handle rented with a null target,
        // so every index is usable before any value is set.
        this.handles = NativeAlloc.New<GCHandleT<T>>(length, clear: true);

        for (int i = 0; i < length; ++i)
        {
            handles[i] = GCHandlePool.Shared.Rent<T>(default, GCHandleType.Pinned);
        }
    }

    public void Dispose()
    {
        for (var i = 0u; i < this.handles.Length; ++i)
        {
            GCHandlePool.Shared.Return(ref handles[i], GCHandleType.Pinned);
        }

        this.handles.Dispose();
    }

    public T? this[int index]
    {
        readonly get =>
            this.handles[index].IsAllocated
            ? this.handles[index].Target
            : null;

        set => this.handles[index].Target = value;
    }

    public readonly unsafe TPtr* GetAddressOf(int index)
    {
        // For a string this is the address of its first char; that address holds only until the
        // slot's target changes or Dispose runs.
        return (TPtr*)this.handles[index].AddrOfPinnedObject();
    }
}
