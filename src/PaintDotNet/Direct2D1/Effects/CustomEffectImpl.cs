using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The object Direct2D runs for each instance of a custom effect. It keeps the effect context and
/// the transform graph it was given, and its own property set, which the effect's property
/// reads and writes reach through the registration's marshaler. A derived class builds its graph
/// in OnInitialize and updates it in OnPrepareForRender.
/// </summary>
public abstract class CustomEffectImpl
    : RefTrackedObject,
      IDeviceEffectImpl
{
    private CustomEffectProperties? properties;
    private CustomEffectPropertyStorage? propertyStorage;
    private IDeviceEffectContext? effectContext;
    private ITransformGraph? transformGraph;

    protected CustomEffectImpl()
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            DisposableUtil.Free(ref this.transformGraph);
            DisposableUtil.Free(ref this.effectContext);
            DisposableUtil.Free(ref this.propertyStorage);
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The property set of this instance, bound to its own storage, made on first use.
    /// </summary>
    protected internal CustomEffectProperties Properties
    {
        get
        {
            if (this.properties is null)
            {
                var newProperties = CreateProperties();
                this.propertyStorage = new CustomEffectPropertyStorage();
                newProperties.BindToStorage(null, this.propertyStorage);
                this.properties = newProperties;
            }

            return this.properties;
        }
    }

    private protected abstract CustomEffectProperties CreateProperties();

    /// <summary>
    /// The effect context given at initialization; it makes transforms and helper effects.
    /// </summary>
    protected IDeviceEffectContext EffectContext => this.effectContext ?? throw new InvalidOperationException("the effect is not initialized");

    /// <summary>
    /// The transform graph given at initialization (or by the last SetGraph).
    /// </summary>
    protected ITransformGraph TransformGraph => this.transformGraph ?? throw new InvalidOperationException("the effect is not initialized");

    void IDeviceEffectImpl.Initialize(IDeviceEffectContext effectContext, ITransformGraph transformGraph)
    {
        this.effectContext = effectContext;
        this.transformGraph = transformGraph;
        OnInitialize();
    }

    void IDeviceEffectImpl.PrepareForRender(ChangeType changeType)
    {
        OnPrepareForRender(changeType);
    }

    void IDeviceEffectImpl.SetGraph(ITransformGraph transformGraph)
    {
        var oldTransformGraph = this.transformGraph;
        this.transformGraph = transformGraph;

        if (!ReferenceEquals(oldTransformGraph, transformGraph))
        {
            oldTransformGraph?.Dispose();
        }

        OnSetGraph();
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual void OnPrepareForRender(ChangeType changeType)
    {
    }

    /// <summary>
    /// Called when Direct2D hands the effect a new graph because its input count changed.
    /// </summary>
    protected virtual void OnSetGraph()
    {
    }
}
