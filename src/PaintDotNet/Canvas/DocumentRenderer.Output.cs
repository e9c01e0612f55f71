using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;

namespace PaintDotNet.Canvas;

/// <summary>
/// What the renderer puts out: the document's composite with the layer overlays in place of their
/// layers, as its own pixels (OnCopyPixels) and as a snapshot that carries the document's profile.
/// </summary>
partial class DocumentRenderer
{
    protected override void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
    {
        // The cached source is read once, so the whole region comes from one consistent composite
        // even if the cache is invalidated meanwhile.
        ICompositeBitmapSource<ColorRgba128Float> source = this.GetCachedOverlaysSourceNoAddRef();
        using IBitmapSource<ColorRgba128Float> pixels = source.CreateRef<IBitmapSource<ColorRgba128Float>>();
        pixels.CopyPixels(dst, srcOffset);
    }

    /// <summary>
    /// The composite as it stands now (with the overlays), tagged with its colour profile. Later
    /// invalidations make new composites and leave the snapshot as it is.
    /// </summary>
    public IIccBitmapSource<ColorRgba128Float> GetSnapshot()
    {
        ICompositeBitmapSource<ColorRgba128Float> source = this.GetCachedOverlaysSourceNoAddRef();
        using IBitmapSource<ColorRgba128Float> pixels = source.CreateRef<IBitmapSource<ColorRgba128Float>>();
        return IccBitmapSource.Create(pixels, source.ColorProfile);
    }

    /// <summary>
    /// The document source with each layer that has an overlay drawn from that overlay (in the
    /// overlay's own profile, or in the layer's when it has none). Without overlays this is a new
    /// reference to the document source itself.
    /// </summary>
    private ICompositeBitmapSource<ColorRgba128Float> CreateOverlaysSource(ICompositeBitmapSource<ColorRgba128Float> documentSource)
    {
        ImmutableDictionary<Layer, IDocumentLayerOverlay> layerOverlays = Volatile.Read(in this.layerOverlays);

        if (layerOverlays is null || layerOverlays.IsEmpty)
        {
            return documentSource.CreateRef<ICompositeBitmapSource<ColorRgba128Float>>();
        }

        List<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile)> overlays = new(layerOverlays.Count);
        foreach (KeyValuePair<Layer, IDocumentLayerOverlay> pair in layerOverlays)
        {
            overlays.Add((pair.Key, pair.Value, pair.Value.ColorProfile));
        }

        return documentSource.WithOverlays(System.Runtime.InteropServices.CollectionsMarshal.AsSpan(overlays));
    }
}
