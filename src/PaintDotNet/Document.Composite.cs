using System.Runtime.InteropServices;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// Compositing the layers: the composite image and flattening.
/// </summary>
partial class Document
{
    /// <summary>
    /// Composites the visible layers, bottom first, each with its blend mode and opacity, over a
    /// transparent background.
    /// </summary>
    public unsafe Surface CreateCompositeSurface()
    {
        Surface dst = new(this.Size);
        dst.Clear();

        foreach (Layer layer in this.Layers)
        {
            if (layer.Visible && layer.Opacity != 0 && layer is BitmapLayer bitmapLayer)
            {
                CompositionOp op = LayerBlendModeUtil.CreateCompositionOp(layer.BlendMode, layer.Opacity);
                Surface src = bitmapLayer.Surface;

                for (int y = 0; y < this.Size.Height; ++y)
                {
                    op.Apply(dst.GetRowPointerUnchecked(y), src.GetRowPointerUnchecked(y), this.Size.Width);
                }
            }
        }

        return dst;
    }

    /// <summary>
    /// The composite as a bitmap; the bitmap holds the composite surface, which it alone uses.
    /// </summary>
    public IBitmap<ColorBgra32> GetCompositeBitmapBgra32()
    {
        Surface composite = CreateCompositeSurface();
        return composite.CreateSharedBitmap();
    }

    /// <summary>
    /// A new document of one layer, the composite of this one's visible layers, with this one's
    /// metadata and resolution. This document is left as it is.
    /// </summary>
    public Document Flatten()
    {
        Document flattened = new(this.Size);
        flattened.ReplaceMetadataFrom(this);
        BitmapLayer layer = new(CreateCompositeSurface(), true);

        if (this.Layers.Count > 0)
        {
            layer.Name = this.Layers[0].Name;
            layer.Metadata.ReplaceWithDataFrom(this.Layers[0].Metadata);
        }

        flattened.Layers.Add(layer);
        return flattened;
    }

    /// <summary>
    /// The visible layers as one composite source: each layer (keyed by the layer, for overlays)
    /// in the document's profile, blended with its blend mode and opacity in the linear form of
    /// that profile, and put out in the document's profile. The source holds its own references
    /// to the layers' pixels, so later edits to the layers show through it.
    /// </summary>
    public ICompositeBitmapSource<ColorRgba128Float> CreateCompositeSource()
    {
        using IColorProfile colorProfile = GetColorProfile();
        using IColorProfile compositingColorProfile = DocumentHelpers.GetColorProfileLinearFromColorProfile(colorProfile);

        List<(object? LayerKey, IBitmapSource Source, IColorProfile SourceIccProfile, ColorBlendOperator BlendOp)> sources = new();
        try
        {
            foreach (Layer layer in this.Layers)
            {
                if (layer.Visible && layer.Opacity != 0)
                {
                    ColorBlendOperator blendOp = LayerBlendModeUtil.CreateColorBlendOperator(layer.BlendMode, layer.Opacity / 255.0f);
                    sources.Add((layer, layer.CreateSource(), colorProfile, blendOp));
                }
            }

            return CompositeBitmapSource.Create(
                this.Size,
                compositingColorProfile,
                colorProfile,
                CollectionsMarshal.AsSpan(sources),
                []);
        }
        finally
        {
            foreach (var source in sources)
            {
                source.Source.Dispose();
            }
        }
    }
}
