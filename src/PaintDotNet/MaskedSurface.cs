using System;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// A surface of pixels with the mask that says which of them count, as the clipboard's image
/// readers give a pasted image; an image without a mask of its own counts whole (the mask is the
/// surface's rectangle). It goes onto the clipboard as a managed object, so it is serializable.
/// </summary>
[Serializable]
internal sealed class MaskedSurface
    : IDisposable
{
    private Surface? surface;
    private GeometryList? geometryMask;
    [NonSerialized]
    private RectInt32? cachedGeometryMaskScansBounds;

    /// <summary>
    /// With <paramref name="takeOwnership"/> the surface becomes this object's and the caller's
    /// reference is set to null; otherwise this object keeps a copy of its own.
    /// </summary>
    public MaskedSurface(ref Surface? surface, bool takeOwnership)
    {
        ArgumentNullException.ThrowIfNull(surface);

        if (takeOwnership)
        {
            this.surface = surface;
            surface = null;
        }
        else
        {
            this.surface = surface.Clone();
        }

        this.geometryMask = new GeometryList(this.surface.Bounds).EnsureFrozen();
    }

    public bool IsDisposed => this.surface is null;

    /// <summary>
    /// The bounds of the pixels the mask covers (those whose centre lies inside it), worked out
    /// once and kept; empty when it covers none.
    /// </summary>
    public RectInt32 GetCachedGeometryMaskScansBounds()
    {
        ObjectDisposedException.ThrowIf(this.IsDisposed, this);

        if (this.cachedGeometryMaskScansBounds is not RectInt32 bounds)
        {
            GeometryList mask = this.geometryMask!;
            bounds = RectInt32.Empty;

            foreach (RectInt32 scan in mask.GetPixelScans(mask.Bounds.Int32Bound))
            {
                bounds = bounds.IsEmpty ? scan : RectInt32.Union(bounds, scan);
            }

            this.cachedGeometryMaskScansBounds = bounds;
        }

        return bounds;
    }

    public void Dispose()
    {
        DisposableUtil.Free(ref this.surface);
        this.geometryMask = null;
    }
}
