/*
 * Makes TrivialTransform a draw transform that holds an IDrawInfo, frees it on disposal and offers
 * subclasses an empty OnSetDrawInfo hook.
 */
namespace PaintDotNet.Direct2D1.Effects;

internal abstract class TrivialDrawTransform : TrivialTransform, IDrawTransform
{
    private IDrawInfo? drawInfo;

    protected TrivialDrawTransform(IEffectContext effectContext, int inputCount)
        : base(effectContext, inputCount)
    {
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.drawInfo, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// The null-forgiving operator adds no check, so reading this before drawInfo is assigned
    /// returns null.
    /// </summary>
    protected IDrawInfo DrawInfo => this.drawInfo!;

    protected virtual void OnSetDrawInfo()
    {
    }
}
