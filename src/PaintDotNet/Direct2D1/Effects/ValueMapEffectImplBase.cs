/*
 * Builds a Direct2D transform graph that remaps each pixel of a source image according to a second
 * "value map" input. The source is converted to premultiplied alpha and fed to one subclass-made
 * effect per selector level. A per-pixel selector then picks, for each pixel, the branch whose
 * level matches the map value. The result is converted back to the requested alpha mode.
 * Subclasses supply the levels and the effect for each level, and OnPrepareForRender rebuilds the
 * whole graph on every call while reusing the effect objects it already holds.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Collections;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Effects;

internal abstract class ValueMapEffectImplBase<TProperties, TEffect>
    : CustomEffectImpl<TProperties>
    where TProperties : CustomEffectProperties, new()
    where TEffect : DeviceEffect
{
    /// <summary>
    /// Index among this effect's inputs that carries the image being processed; the value map's
    /// index comes from the next method.
    /// </summary>
    protected abstract int GetSourceInputIndex();
    protected abstract int GetValueMapInputIndex();
    /// <summary>
    /// Receives the range from GetMinValue/GetMaxValue; each returned level becomes one selector
    /// input, numbered from 1.
    /// </summary>
    protected abstract IEnumerable<float> GetSelectorLevels(float minValue, float maxValue);
    /// <summary>
    /// A level for which this returns true is wired straight to the alpha-converted source, and no
    /// internal effect or cache is kept for it.
    /// </summary>
    protected abstract bool IsPassthroughValue(float value);
    protected abstract bool GetMapIsNormalized();
    protected abstract AlphaMode GetAlphaMode();

    /// <summary>
    /// With the defaults 0 and 1, a normalized map is used as is and no denormalize node is added.
    /// </summary>
    protected virtual float GetMinValue() => 0;
    protected virtual float GetMaxValue() => 1;

    protected const bool InternalEffectCachingDefault = false;
    protected abstract bool GetEnableInternalEffectCaching();

    protected const BufferPrecision InternalEffectCachePrecisionDefault = BufferPrecision.Unknown;
    protected abstract BufferPrecision GetInternalEffectCachePrecision();

    protected abstract TEffect CreateInternalEffect();
    /// <summary>
    /// Called once per non-passthrough level on every prepare, with the converted-source node; this
    /// class makes no connection into the internal effect's own inputs.
    /// </summary>
    protected abstract void UpdateInternalEffect(
        TEffect effect,
        ITransformNode effectTransform,
        ITransformNode sourceTransform,
        float value);

    private EffectTransform<ConvertAlphaEffect> convertInputAlpha;
    private EffectTransform<HlslTernaryFunctionEffect> denormalizeMapShader;
    /// <summary>
    /// Both lists are indexed by selector level and resized together, so entry i of each belongs to
    /// level i. An entry is null for a passthrough level.
    /// </summary>
    private PooledArrayList<EffectTransform<TEffect>> internalEffects = PooledArrayList<EffectTransform<TEffect>>.Get();
    private PooledArrayList<EffectTransform<PrecisionEffect>> internalEffectCaches = PooledArrayList<EffectTransform<PrecisionEffect>>.Get();
    private EffectTransform<PerPixelInputSelectorEffect>? perPixelInputSelector;
    private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

    protected ValueMapEffectImplBase()
    {
    }

    /// <summary>
    /// List entries are disposed one by one before the lists themselves are freed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            foreach (var item in this.internalEffects)
            {
                item?.Dispose();
            }

            foreach (var item in this.internalEffectCaches)
            {
                item?.Dispose();
            }
        }

        DisposableUtil.Free(ref this.convertInputAlpha, disposing);

        DisposableUtil.Free(ref this.denormalizeMapShader, disposing);

        DisposableUtil.Free(ref this.internalEffects, disposing);

        DisposableUtil.Free(ref this.internalEffectCaches, disposing);

        DisposableUtil.Free(ref this.perPixelInputSelector, disposing);

        DisposableUtil.Free(ref this.convertOutputAlpha, disposing);

        base.Dispose(disposing);
    }

    protected override void OnInitialize()
    {
        this.convertInputAlpha = new EffectTransform<ConvertAlphaEffect>(
            new ConvertAlphaEffect(this.EffectContext),
            true);

        // Computes Input * Value2 + Value3, which maps a normalized map value into [min, max].
        this.denormalizeMapShader = new EffectTransform<HlslTernaryFunctionEffect>(
            new HlslTernaryFunctionEffect(this.EffectContext),
            true);
        this.denormalizeMapShader.Effect.Properties.Function.SetValue(HlslTernaryFunction.Mad);
        this.denormalizeMapShader.Effect.Properties.Parameter1.SetValue(HlslEffectParameter.Input);
        this.denormalizeMapShader.Effect.Properties.Parameter2.SetValue(HlslEffectParameter.Value);
        this.denormalizeMapShader.Effect.Properties.Parameter3.SetValue(HlslEffectParameter.Value);

        this.perPixelInputSelector = new EffectTransform<PerPixelInputSelectorEffect>(
            new PerPixelInputSelectorEffect(this.EffectContext),
            true);
        // The selector works on premultiplied pixels, which is why both ends of the graph convert
        // alpha.
        this.perPixelInputSelector.Effect.Properties.AlphaMode.SetValue(PerPixelInputSelectorAlphaMode.Premultiplied);

        this.convertOutputAlpha = new EffectTransform<ConvertAlphaEffect>(
            new ConvertAlphaEffect(this.EffectContext),
            true);

        base.OnInitialize();
    }

    protected sealed override void OnPrepareForRender(ChangeType changeType)
    {
        var sourceInputIndex = this.GetSourceInputIndex();
        var valueMapInputIndex = this.GetValueMapInputIndex();
        float minValue = this.GetMinValue();
        float maxValue = this.GetMaxValue();
        float[] selectorLevels = this.GetSelectorLevels(minValue, maxValue).ToArray();
        var mapIsNormalized = this.GetMapIsNormalized();
        var alphaMode = this.GetAlphaMode();
        var enableCache = this.GetEnableInternalEffectCaching();
        var cachePrecision = this.GetInternalEffectCachePrecision();

        // The graph is rebuilt from scratch each time, but the effect objects in the fields and
        // lists survive and are added again.
        this.TransformGraph.Clear();

        this.TransformGraph.AddNode(this.convertInputAlpha);
        this.TransformGraph.ConnectToEffectInput(sourceInputIndex, this.convertInputAlpha, 0);
        // Straight input is premultiplied here and un-premultiplied again by convertOutputAlpha,
        // so every branch sees premultiplied data.
        this.convertInputAlpha.Effect.Properties.Mode.SetValue(
            alphaMode == AlphaMode.Premultiplied
            ? ConvertAlphaMode.PremultipliedToPremultiplied
            : ConvertAlphaMode.StraightToPremultiplied);

        this.TransformGraph.AddNode(this.perPixelInputSelector!);
        this.perPixelInputSelector!.Effect.Properties.SelectorLevels.SetValue(selectorLevels);
        // Input 0 is the value map, and inputs 1..N are the branches, one per level.
        this.perPixelInputSelector.Effect.InputCount = selectorLevels.Length + 1;

        // Denormalizing only happens for a normalized map whose range is not exactly [0, 1].
        if (!mapIsNormalized || (minValue == 0 && maxValue == 1))
        {
            this.TransformGraph.ConnectToEffectInput(valueMapInputIndex, this.perPixelInputSelector!, 0);
        }
        else
        {
            this.TransformGraph.AddNode(this.denormalizeMapShader!);
            this.TransformGraph.ConnectToEffectInput(valueMapInputIndex, this.denormalizeMapShader!, 0);
            this.TransformGraph.ConnectNode(this.denormalizeMapShader!, this.perPixelInputSelector!, 0);

            // For example, with min -1 and max 1, Value2 is 2 and Value3 is -1, so a map value of
            // 0.75 becomes 0.75 * 2 - 1 = 0.5.
            this.denormalizeMapShader!.Effect.Properties.Value2.SetValue(new Vector4Float(maxValue - minValue));
            this.denormalizeMapShader!.Effect.Properties.Value3.SetValue(new Vector4Float(minValue));
        }

        // Entries past the new level count are disposed before Count shrinks, so no effects are
        // lost undisposed when fewer levels are returned.
        for (int i = selectorLevels.Length; i < this.internalEffects.Count; ++i)
        {
            this.internalEffects[i]?.Dispose();
            this.internalEffects[i] = null;
            this.internalEffectCaches[i]?.Dispose();
            this.internalEffectCaches[i] = null;
        }

        this.internalEffects.Count = selectorLevels.Length;
        this.internalEffectCaches.Count = selectorLevels.Length;

        for (int i = 0; i < selectorLevels.Length; i++)
        {
            float selectorLevel = selectorLevels[i];
            // For a passthrough level, any effect and cache left from an earlier prepare are
            // released.
            if (this.IsPassthroughValue(selectorLevel))
            {
                this.internalEffects[i]?.Dispose();
                this.internalEffects[i] = null;
                this.internalEffectCaches![i]?.Dispose();
                this.internalEffectCaches[i] = null;
                this.TransformGraph.ConnectNode(convertInputAlpha, perPixelInputSelector!, i + 1);
            }
            else
            {
                // An existing effect is reused and only reconfigured through UpdateInternalEffect.
                this.internalEffects[i] ??= new EffectTransform<TEffect>(this.CreateInternalEffect(), true);
                this.TransformGraph.AddNode(this.internalEffects[i]);
                this.UpdateInternalEffect(this.internalEffects[i].Effect, this.internalEffects[i].Transform, this.convertInputAlpha.Transform, selectorLevel);

                // The precision node is always added and fed from the internal effect, but it is
                // only used as the selector input when caching is enabled. Otherwise the internal
                // effect connects directly.
                this.internalEffectCaches![i] ??= new EffectTransform<PrecisionEffect>(new PrecisionEffect(this.EffectContext), true);
                this.TransformGraph.AddNode(this.internalEffectCaches[i]);
                this.TransformGraph.ConnectNode(this.internalEffects[i], this.internalEffectCaches![i], 0);
                this.internalEffectCaches[i].Effect.Properties.Precision.SetValue(cachePrecision);
                this.internalEffectCaches[i].Effect.Properties.Cached.SetValue(enableCache);
                this.TransformGraph.ConnectNode(
                    enableCache
                        ? (IEffectTransform)this.internalEffectCaches[i]
                        : this.internalEffects[i],
                    this.perPixelInputSelector!,
                    i + 1);
            }
        }

        this.TransformGraph.AddNode(this.convertOutputAlpha!);
        this.TransformGraph.ConnectNode(this.perPixelInputSelector!, this.convertOutputAlpha!, 0);
        // Mirrors the input conversion: premultiplied stays premultiplied, and any other mode is
        // converted back to straight alpha.
        this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(
            alphaMode == AlphaMode.Premultiplied
            ? ConvertAlphaMode.PremultipliedToPremultiplied
            : ConvertAlphaMode.PremultipliedToStraight);

        this.TransformGraph.SetOutputNode(this.convertOutputAlpha!);
        base.OnPrepareForRender(changeType);
    }
}
