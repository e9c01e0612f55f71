using PaintDotNet.Rendering;
using SysNumerics = System.Numerics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Specifies the full drawing state of a render target.
/// </summary>
public struct DrawingStateDescription : IEquatable<DrawingStateDescription>
{
    private AntialiasMode antialiasMode;
    private TextAntialiasMode textAntialiasMode;
    private ulong tag1;
    private ulong tag2;
    private Matrix3x2Float transform;
    private PrimitiveBlend primitiveBlend;
    private UnitMode unitMode;

    /// <summary>
    /// Gets a value that represents the default drawing state.
    /// </summary>
    public static DrawingStateDescription Default
        => new(
            AntialiasMode.PerPrimitive,
            TextAntialiasMode.Default,
            0,
            0,
            Matrix3x2Float.Identity,
            PrimitiveBlend.SourceOver,
            UnitMode.Dips);

    /// <summary>
    /// Specifies the antialiasing mode for subsequent rendering operations, excluding text and the
    /// <see cref="IDeviceContext.DrawGlyphRun(Point2Float, IGlyphRun, IBrush, TextAntialiasMode, MeasuringMode)" /> method. This anti-aliasing mode applies to all
    /// subsequent primitive operations until <see cref="AntialiasMode"/> is called to
    /// change it to a different mode.
    /// </summary>
    public AntialiasMode AntialiasMode
    {
        readonly get => this.antialiasMode;
        set => this.antialiasMode = value;
    }

    /// <summary>
    /// Specifies the antialiasing mode for subsequent text-rendering operations and the
    /// <see cref="IDeviceContext.DrawGlyphRun(Point2Float, IGlyphRun, IBrush, TextAntialiasMode, MeasuringMode)" /> method.
    /// </summary>
    public TextAntialiasMode TextAntialiasMode
    {
        readonly get => this.textAntialiasMode;
        set => this.textAntialiasMode = value;
    }

    /// <summary>
    /// Gets or sets the first available user-defined error-tracking tag.
    /// </summary>
    public ulong Tag1
    {
        readonly get => this.tag1;
        set => this.tag1 = value;
    }

    /// <summary>
    /// Gets or sets the second available user-defined error-tracking tag.
    /// </summary>
    public ulong Tag2
    {
        readonly get => this.tag2;
        set => this.tag2 = value;
    }

    /// <summary>
    /// Gets or sets the world-space to view-space transform matrix.
    /// </summary>
    public Matrix3x2Float Transform
    {
        readonly get => this.transform;
        set => this.transform = value;
    }

    public PrimitiveBlend PrimitiveBlend
    {
        readonly get => this.primitiveBlend;
        set => this.primitiveBlend = value;
    }

    public UnitMode UnitMode
    {
        readonly get => this.unitMode;
        set => this.unitMode = value;
    }

    public DrawingStateDescription(
        AntialiasMode antialiasMode,
        TextAntialiasMode textAntialiasMode,
        ulong tag1,
        ulong tag2,
        in Matrix3x2Float transform,
        PrimitiveBlend primitiveBlend,
        UnitMode unitMode)
    {
        this.antialiasMode = antialiasMode;
        this.textAntialiasMode = textAntialiasMode;
        this.tag1 = tag1;
        this.tag2 = tag2;
        this.transform = transform;
        this.primitiveBlend = primitiveBlend;
        this.unitMode = unitMode;
    }

    /// <summary>
    /// Determines whether the specified object is equal to this instance.
    /// </summary>
    /// <param name="other">The object to evaluate.</param>
    /// <returns>
    /// <see langword="true" /> if the specified object is a
    /// <see cref="DrawingStateDescription" /> and is equal to this instance; otherwise,
    /// <see langword="false" />.
    /// </returns>
    public readonly bool Equals(DrawingStateDescription other) => this.Equals(in other);
    /// <summary>
    /// Makes calls with an lvalue prefer the in overload, avoiding a copy of the struct, which
    /// includes a matrix.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in DrawingStateDescription other)
    {
        // Compares every field, including both tags, so two states that differ only in a tag are
        // not equal.
        return
            this.antialiasMode == other.antialiasMode
            && this.textAntialiasMode == other.textAntialiasMode
            && this.tag1.Equals(other.tag1)
            && this.tag2.Equals(other.tag2)
            && this.transform.Equals(in other.transform)
            && this.primitiveBlend == other.primitiveBlend
            && this.unitMode == other.unitMode;
    }

    /// <inheritdoc/>
    public override readonly bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <inheritdoc/>
    public override readonly int GetHashCode()
    {
        // Hashes the same seven fields that Equals compares.
        return HashCodeUtil.CombineHashCodes(
            (int)this.antialiasMode,
            (int)this.textAntialiasMode,
            this.tag1.GetHashCode(),
            this.tag2.GetHashCode(),
            this.transform.GetHashCode(),
            (int)this.primitiveBlend,
            (int)this.unitMode);
    }
}
