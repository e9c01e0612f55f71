/*
 * Holds the settings for pushing a layer as a mutable value: content bounds, an optional geometric
 * mask with its antialias mode and transform, an opacity with an optional opacity brush, and layer
 * options. The constructor replaces omitted bounds with an infinite rectangle and an omitted mask
 * transform with the identity matrix, and Default goes through it. Equality and hashing handle the
 * mask and brush through their innermost references, via InnermostRefEquals and GetInnermostRef,
 * and compare every other field by value.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

public struct LayerParameters
    : IEquatable<LayerParameters>
{
    /// <summary>
    /// Only the content bounds are named here. The rest come from the constructor's defaults: no
    /// mask, per-primitive antialiasing, identity mask transform, opacity 1, no brush and no
    /// options.
    /// </summary>
    public static LayerParameters Default => new(contentBounds: RectFloat.Infinite);

    private RectFloat contentBounds;
    public RectFloat ContentBounds
    {
        readonly get => this.contentBounds;
        set => this.contentBounds = value;
    }

    private IGeometry? geometricMask;
    public IGeometry? GeometricMask
    {
        readonly get => this.geometricMask;
        set => this.geometricMask = value;
    }

    private AntialiasMode maskAntialiasMode;
    public AntialiasMode MaskAntialiasMode
    {
        readonly get => this.maskAntialiasMode;
        set => this.maskAntialiasMode = value;
    }

    private Matrix3x2Float maskTransform;
    public Matrix3x2Float MaskTransform
    {
        readonly get => this.maskTransform;
        set => this.maskTransform = value;
    }

    private float opacity;
    public float Opacity
    {
        readonly get => this.opacity;
        set => this.opacity = value;
    }

    private IDeviceBrush? opacityBrush;
    public IDeviceBrush? OpacityBrush
    {
        readonly get => this.opacityBrush;
        set => this.opacityBrush = value;
    }

    private LayerOptions layerOptions;
    public LayerOptions LayerOptions
    {
        readonly get => this.layerOptions;
        set => this.layerOptions = value;
    }

    /// <summary>
    /// A default(LayerParameters) skips this constructor, so its bounds, mask transform and opacity
    /// are all zero rather than the fallbacks chosen below.
    /// </summary>
    public LayerParameters(
        in RectFloat? contentBounds = null,
        IGeometry? geometricMask = null,
        AntialiasMode maskAntialiasMode = AntialiasMode.PerPrimitive,
        in Matrix3x2Float? maskTransform = null,
        float opacity = 1.0f,
        IDeviceBrush? opacityBrush = null,
        LayerOptions layerOptions = LayerOptions.None)
    {
        this.contentBounds = contentBounds ?? RectFloat.Infinite;
        this.geometricMask = geometricMask;
        this.maskAntialiasMode = maskAntialiasMode;
        this.maskTransform = maskTransform ?? Matrix3x2Float.Identity;
        this.opacity = opacity;
        this.opacityBrush = opacityBrush;
        this.layerOptions = layerOptions;
    }

    /// <summary>
    /// Forwards to the in overload, so both paths compare exactly the same fields.
    /// </summary>
    public readonly bool Equals(LayerParameters other) => Equals(in other);

    /// <summary>
    /// Priority 1 makes a plain call such as a.Equals(b) resolve to this by-reference overload
    /// instead of being ambiguous with the by-value one.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in LayerParameters other)
    {
        // Opacity is compared with float.Equals, so two NaN opacities count as equal here although
        // NaN == NaN is false.
        return this.contentBounds.Equals(other.contentBounds)
            && ObjectRefExtensions.InnermostRefEquals(this.geometricMask, other.geometricMask)
            && maskAntialiasMode == other.maskAntialiasMode
            && this.maskTransform.Equals(in other.maskTransform)
            && this.opacity.Equals(other.opacity)
            && ObjectRefExtensions.InnermostRefEquals(this.opacityBrush, other.opacityBrush)
            && this.layerOptions == other.layerOptions
            ;
    }

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);
    public override readonly int GetHashCode()
    {
        // Hashes the same seven fields that Equals compares. A null mask or brush contributes 0,
        // and the references are hashed through GetInnermostRef so the hash stays in step with
        // InnermostRefEquals.
        return HashCodeUtil.CombineHashCodes(
            this.contentBounds.GetHashCode(),
            this.geometricMask?.GetInnermostRef().GetHashCode() ?? 0,
            (int)this.maskAntialiasMode,
            this.maskTransform.GetHashCode(),
            this.opacity.GetHashCode(),
            this.opacityBrush?.GetInnermostRef().GetHashCode() ?? 0,
            (int)this.layerOptions);
    }
}
