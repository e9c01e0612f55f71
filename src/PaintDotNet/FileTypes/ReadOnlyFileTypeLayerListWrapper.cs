/*
 * Read-only view of a typed layer list that holds its own reference to the list, freed on
 * disposal. Count comes straight from the list, while every index access wraps the raw layer in a
 * new ReadOnlyFileTypeBitmapLayerWrapper, and enumeration is built on that indexer.
 */
using System.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal sealed class ReadOnlyFileTypeLayerListWrapper<TPixel>(IReadOnlyFileTypeLayerList<TPixel> layerList)
    : RefTrackedObject, IReadOnlyFileTypeLayerList<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IReadOnlyFileTypeLayerList<TPixel> layerList = layerList.CreateRefT();

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.layerList, disposing);

        base.Dispose(disposing);
    }

    public int Count => ((IReadOnlyCollection<IReadOnlyFileTypeLayer<TPixel>>)this.layerList).Count;
    
    public IReadOnlyFileTypeLayer<TPixel> this[int index]
    {
        get
        {
            // No wrapper is cached: each call creates a new one, so repeated indexing or
            // enumeration returns distinct objects for the same layer.
            IReadOnlyFileTypeLayer<TPixel> rawLayer = ((IReadOnlyList<IReadOnlyFileTypeLayer<TPixel>>)this.layerList)[index];
            using ByRefHandle<IReadOnlyFileTypeBitmapLayer<TPixel>> rawBitmapLayer = rawLayer.TryCastOrCreateRefUnsafe<IReadOnlyFileTypeBitmapLayer<TPixel>>();

            if (rawBitmapLayer.HasRef)
            {
                IReadOnlyFileTypeBitmapLayer<TPixel> wrapper = new ReadOnlyFileTypeBitmapLayerWrapper<TPixel>(rawBitmapLayer.Ref);
                return wrapper;
            }
            else
            {
                // Bitmap layers are the only kind this list can wrap; any other layer type throws.
                throw new InternalErrorException($"Could not figure out wrapper type for '{rawLayer.GetInnermostRef().GetType().FullName}'");
            }
        }
    }
    
    IReadOnlyFileTypeLayer IReadOnlyList<IReadOnlyFileTypeLayer>.this[int index] => this[index];

    public IEnumerator<IReadOnlyFileTypeLayer<TPixel>> GetEnumerator()
    {
        // Count is read once when enumeration starts, and layers come through the indexer, so each
        // yielded layer is a fresh wrapper.
        int count = this.Count;
        for (int i = 0; i < count; ++i)
        {
            yield return this[i];
        }
    }

    IEnumerator<IReadOnlyFileTypeLayer> IEnumerable<IReadOnlyFileTypeLayer>.GetEnumerator()
    {
        return GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
