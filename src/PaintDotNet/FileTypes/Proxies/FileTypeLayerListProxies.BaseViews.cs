/*
 * Finishes the two layer-list proxies by implementing the members of the less specific list views
 * their interfaces inherit. Every member first checks that the proxy is not disposed and then
 * forwards to the wrapped list held in InnerRef. The proxy adds no state and no behavior of its
 * own beyond that check.
 */
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

// The typed layer lists are also lists of the untyped and read-only layers (their interfaces
// inherit those views); these are the members of those views, which the proxies' own files leave
// out. Each checks the proxy first and then forwards to the wrapped list through the view.

internal sealed partial class IReadOnlyFileTypeLayerListProxy<TPixel>
{
    IReadOnlyFileTypeLayer IReadOnlyList<IReadOnlyFileTypeLayer>.this[int index]
    {
        get
        {
            VerifyNotDisposed();
            // The cast picks the untyped read-only view's indexer among the several the wrapped
            // list inherits.
            return ((IReadOnlyList<IReadOnlyFileTypeLayer>)InnerRef)[index];
        }
    }

    IEnumerator<IReadOnlyFileTypeLayer> IEnumerable<IReadOnlyFileTypeLayer>.GetEnumerator()
    {
        VerifyNotDisposed();
        // The enumerator is the wrapped list's own, so changes to that list during enumeration
        // follow its rules, not the proxy's.
        return ((IEnumerable<IReadOnlyFileTypeLayer>)InnerRef).GetEnumerator();
    }
}

internal sealed partial class IFileTypeLayerListProxy<TPixel>
{
    IFileTypeLayer IList<IFileTypeLayer>.this[int index]
    {
        get
        {
            VerifyNotDisposed();
            return ((IList<IFileTypeLayer>)InnerRef)[index];
        }

        set
        {
            // Writes go straight through to the wrapped list, so the change is seen through every
            // view and every proxy of it.
            VerifyNotDisposed();
            ((IList<IFileTypeLayer>)InnerRef)[index] = value;
        }
    }

    int IList<IFileTypeLayer>.IndexOf(IFileTypeLayer item)
    {
        VerifyNotDisposed();
        // The return value is the wrapped list's answer as is, including -1 when the layer is
        // absent.
        return InnerRef.IndexOf(item);
    }

    void IList<IFileTypeLayer>.Insert(int index, IFileTypeLayer item)
    {
        VerifyNotDisposed();
        // Index range checks and what the list accepts are left to the wrapped list.
        InnerRef.Insert(index, item);
    }

    void ICollection<IFileTypeLayer>.Add(IFileTypeLayer item)
    {
        VerifyNotDisposed();
        InnerRef.Add(item);
    }

    bool ICollection<IFileTypeLayer>.Contains(IFileTypeLayer item)
    {
        VerifyNotDisposed();
        return InnerRef.Contains(item);
    }

    void ICollection<IFileTypeLayer>.CopyTo(IFileTypeLayer[] array, int arrayIndex)
    {
        VerifyNotDisposed();
        // Copies whatever the wrapped list holds, with its bounds checks on the array.
        InnerRef.CopyTo(array, arrayIndex);
    }

    bool ICollection<IFileTypeLayer>.Remove(IFileTypeLayer item)
    {
        VerifyNotDisposed();
        // Reports the wrapped list's result, so false means the layer was not found there.
        return InnerRef.Remove(item);
    }

    IEnumerator<IFileTypeLayer> IEnumerable<IFileTypeLayer>.GetEnumerator()
    {
        VerifyNotDisposed();
        return ((IEnumerable<IFileTypeLayer>)InnerRef).GetEnumerator();
    }

    IReadOnlyFileTypeLayer<TPixel> IReadOnlyList<IReadOnlyFileTypeLayer<TPixel>>.this[int index]
    {
        get
        {
            VerifyNotDisposed();
            // The typed read-only view sees the same elements as the mutable view; only the static
            // type differs.
            return ((IReadOnlyList<IReadOnlyFileTypeLayer<TPixel>>)InnerRef)[index];
        }
    }

    IEnumerator<IReadOnlyFileTypeLayer<TPixel>> IEnumerable<IReadOnlyFileTypeLayer<TPixel>>.GetEnumerator()
    {
        VerifyNotDisposed();
        return ((IEnumerable<IReadOnlyFileTypeLayer<TPixel>>)InnerRef).GetEnumerator();
    }

    IReadOnlyFileTypeLayer IReadOnlyList<IReadOnlyFileTypeLayer>.this[int index]
    {
        get
        {
            VerifyNotDisposed();
            // The mutable typed list also inherits the untyped read-only view, so it needs this
            // indexer too; it behaves as in the read-only proxy.
            return ((IReadOnlyList<IReadOnlyFileTypeLayer>)InnerRef)[index];
        }
    }

    IEnumerator<IReadOnlyFileTypeLayer> IEnumerable<IReadOnlyFileTypeLayer>.GetEnumerator()
    {
        VerifyNotDisposed();
        return ((IEnumerable<IReadOnlyFileTypeLayer>)InnerRef).GetEnumerator();
    }
}
