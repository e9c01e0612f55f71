namespace PaintDotNet.Direct2D1.Effects;

partial class BoundsAdjustmentPrefixTransform
{
    /// <summary>
    /// Links the bounds adjustment transform that the rect mapping pushes the restricted rectangle
    /// into. The prefix keeps a reference of its own (freed in Dispose), so the caller still owns
    /// and frees the one it passed; a transform set earlier is released.
    /// </summary>
    public void SetBoundsAdjustmentTransform(IBoundsAdjustmentTransform boundsAdjustmentTransform)
    {
        ArgumentNullException.ThrowIfNull(boundsAdjustmentTransform);
        IBoundsAdjustmentTransform newTransform = boundsAdjustmentTransform.CreateRef();
        DisposableUtil.Free(ref this.boundsAdjustmentTransform);
        this.boundsAdjustmentTransform = newTransform;
    }
}
