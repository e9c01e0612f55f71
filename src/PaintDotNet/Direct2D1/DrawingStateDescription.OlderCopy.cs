/*
 * Holds drawing state as a mutable value type: two antialias modes, two tags and a transform.
 * Equals compares all five fields, and GetHashCode combines hashes of the same five, so
 * descriptions that compare equal also hash alike.
 */
using System;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Because this is a mutable struct, setting a property on a copy changes only that copy. A copy
/// can come from a property getter, a local or a boxed value.
/// </summary>
public struct DrawingStateDescription
    : IEquatable<DrawingStateDescription>
{
    private AntialiasMode antialiasMode;
    public AntialiasMode AntialiasMode
    {
        get => this.antialiasMode;
        set => this.antialiasMode = value;
    }

    private TextAntialiasMode textAntialiasMode;
    public TextAntialiasMode TextAntialiasMode
    {
        get => this.textAntialiasMode;
        set => this.textAntialiasMode = value;
    }

    private Tag tag1;
    public Tag Tag1
    {
        get => this.tag1;
        set => this.tag1 = value;
    }

    private Tag tag2;
    public Tag Tag2
    {
        get => this.tag2;
        set => this.tag2 = value;
    }

    private Rendering.Matrix3x2Float transform;
    public Rendering.Matrix3x2Float Transform
    {
        get => this.transform;
        set => this.transform = value;
    }

    public DrawingStateDescription(
        AntialiasMode antialiasMode,
        TextAntialiasMode textAntialiasMode,
        Tag tag1,
        Tag tag2,
        Rendering.Matrix3x2Float transform)
    {
        this.antialiasMode = antialiasMode;
        this.textAntialiasMode = textAntialiasMode;
        this.tag1 = tag1;
        this.tag2 = tag2;
        this.transform = transform;
    }

    public bool Equals(DrawingStateDescription other)
    {
        return
            this.antialiasMode == other.antialiasMode &&
            this.textAntialiasMode == other.textAntialiasMode &&
            this.tag1.Equals(other.tag1) &&
            this.tag2.Equals(other.tag2) &&
            this.transform.Equals(other.transform);
    }

    public override bool Equals(object? obj)
    {
        // The boxed case goes through EquatableUtil. The == and != operators both end in the typed
        // Equals, so all comparison paths agree.
        return EquatableUtil.Equals(this, obj);
    }

    public static bool operator ==(DrawingStateDescription a, DrawingStateDescription b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(DrawingStateDescription a, DrawingStateDescription b)
    {
        return !(a == b);
    }

    public override int GetHashCode()
    {
        // The enums are cast to int before combining. If a field is added to Equals, it must be
        // added here too, or equal values could hash differently.
        return HashCodeUtil.CombineHashCodes(
            (int)this.AntialiasMode,
            (int)this.TextAntialiasMode,
            this.Tag1.GetHashCode(),
            this.Tag2.GetHashCode(),
            this.Transform.GetHashCode());
    }
}
