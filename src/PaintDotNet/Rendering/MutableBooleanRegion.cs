namespace PaintDotNet.Rendering;

/// <summary>
/// A <see cref="BooleanRegion"/> that can be changed in place: each change combines the current
/// region with the operand and keeps the result, and <see cref="GetSnapshot"/> gives the current
/// (immutable) region.
/// </summary>
internal sealed class MutableBooleanRegion
{
    private BooleanRegion region;

    public MutableBooleanRegion()
        : this(BooleanRegion.Empty)
    {
    }

    public MutableBooleanRegion(BooleanRegion region)
    {
        this.region = region;
    }

    public bool IsEmpty => this.region.IsEmpty;

    public BooleanRegion GetSnapshot() => this.region;

    public void Clear()
    {
        this.region = BooleanRegion.Empty;
    }

    public void ReplaceWith(BooleanRegion newRegion)
    {
        this.region = newRegion;
    }

    public bool ContainsPoint(Point2Int32 pt) => this.region.ContainsPoint(pt);

    public void UnionWith(BooleanRegion other)
    {
        this.region = this.region.Union(other);
    }

    public void ExceptWith(BooleanRegion other)
    {
        this.region = this.region.Exclude(other);
    }

    /// <summary>Adds the pixel at pt; false when it was already in the region.</summary>
    public bool AddPoint(Point2Int32 pt)
    {
        if (this.region.ContainsPoint(pt))
        {
            return false;
        }

        this.region = this.region.Union(new RectInt32(pt, 1, 1));
        return true;
    }

    /// <summary>Removes the pixel at pt; false when it was not in the region.</summary>
    public bool RemovePoint(Point2Int32 pt)
    {
        if (!this.region.ContainsPoint(pt))
        {
            return false;
        }

        this.region = this.region.Exclude(new RectInt32(pt, 1, 1));
        return true;
    }
}
