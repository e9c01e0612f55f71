/*
 * The node holds a typed device effect, a separate IDeviceEffect reference and a transform node,
 * and exposes the effect and the transform through its interface.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Direct2D1;

internal sealed class EffectTransformNode<TEffect>
    : RefTrackedObject
    , IEffectTransformNode
    where TEffect : DeviceEffect
{
    private TEffect effect;
    private IDeviceEffect effectRef;
    private ITransformNode transform;
    private bool ownsEffect;

    /// <summary>
    /// The effect is disposed only when ownsEffect is set; otherwise the reference is just cleared.
    /// The effectRef and transform fields are freed in both cases, before base disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (this.ownsEffect)
        {
            DisposableUtil.Free(ref this.effect, disposing);
        }
        else
        {
            this.effect = null;
        }

        DisposableUtil.Free(ref this.effectRef, disposing);
        DisposableUtil.Free(ref this.transform, disposing);

        base.Dispose(disposing);
    }

    public TEffect Effect => this.effect;
    /// <summary>
    /// Returns the typed effect field, not effectRef.
    /// </summary>
    IDeviceEffect IEffectTransformNode.Effect => this.Effect;
    public ITransformNode Transform => this.transform;
}
