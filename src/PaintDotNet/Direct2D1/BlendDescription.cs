/*
 * Describes how source and destination colors are combined. It holds a blend option for each side
 * plus an operation, given separately for the color channels and for alpha, together with a
 * constant BlendFactor. It is a mutable value type whose equality and hash cover all seven
 * properties. Enum members are compared directly, and the BlendFactor is compared through its own
 * equality.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1;

public partial struct BlendDescription
    : IEquatable<BlendDescription>
{
    public BlendOption SourceBlend { get; set; }
    public BlendOption DestinationBlend { get; set; }
    public BlendOperation BlendOperation { get; set; }
    public BlendOption SourceBlendAlpha { get; set; }
    public BlendOption DestinationBlendAlpha { get; set; }
    public BlendOperation BlendOperationAlpha { get; set; }
    public BlendFactor BlendFactor { get; set; }

    /// <summary>
    /// When omitted, BlendFactor is default, so all four of its components are zero. The other six
    /// values have no defaults and must be given.
    /// </summary>
    public BlendDescription(
        BlendOption sourceBlend,
        BlendOption destinationBlend,
        BlendOperation blendOperation,
        BlendOption sourceBlendAlpha,
        BlendOption destinationBlendAlpha,
        BlendOperation blendOperationAlpha,
        BlendFactor blendFactor = default)
    {
        this.SourceBlend = sourceBlend;
        this.DestinationBlend = destinationBlend;
        this.BlendOperation = blendOperation;
        this.SourceBlendAlpha = sourceBlendAlpha;
        this.DestinationBlendAlpha = destinationBlendAlpha;
        this.BlendOperationAlpha = blendOperationAlpha;
        this.BlendFactor = blendFactor;
    }

    #region Equality

    /// <summary>
    /// Forwards to the in overload, so IEquatable callers and direct callers share one comparison.
    /// </summary>
    public readonly bool Equals(BlendDescription other)
        => this.Equals(in other);

    /// <summary>
    /// BlendFactor is compared with its Equals here but with == in the operator below. Its floats
    /// therefore follow float.Equals here and float == there.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in BlendDescription other)
        => this.SourceBlend == other.SourceBlend
            && this.DestinationBlend == other.DestinationBlend
            && this.BlendOperation == other.BlendOperation
            && this.SourceBlendAlpha == other.SourceBlendAlpha
            && this.DestinationBlendAlpha == other.DestinationBlendAlpha
            && this.BlendOperationAlpha == other.BlendOperationAlpha
            && this.BlendFactor.Equals(other.BlendFactor);

    public override readonly bool Equals([NotNullWhen(true)] object? obj)
        => EquatableUtil.Equals(this, obj);

    public static bool operator ==(in BlendDescription a, in BlendDescription b)
        => a.SourceBlend == b.SourceBlend
            && a.DestinationBlend == b.DestinationBlend
            && a.BlendOperation == b.BlendOperation
            && a.SourceBlendAlpha == b.SourceBlendAlpha
            && a.DestinationBlendAlpha == b.DestinationBlendAlpha
            && a.BlendOperationAlpha == b.BlendOperationAlpha
            && a.BlendFactor == b.BlendFactor;

    /// <summary>
    /// Each enum is hashed by its underlying integer value and BlendFactor by its own four-float
    /// hash, all combined by HashCodeUtil.
    /// </summary>
    public override readonly int GetHashCode()
        => HashCodeUtil.CombineHashCodes(
            (int)this.SourceBlend,
            (int)this.DestinationBlend,
            (int)this.BlendOperation,
            (int)this.SourceBlendAlpha,
            (int)this.DestinationBlendAlpha,
            (int)this.BlendOperationAlpha,
            this.BlendFactor.GetHashCode());

    #endregion
}
