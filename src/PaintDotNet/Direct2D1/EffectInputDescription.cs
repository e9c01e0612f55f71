using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// A description of the input to an effect.
/// </summary>
public struct EffectInputDescription : IEquatable<EffectInputDescription>
{
    /// <summary>
    /// The effect.
    /// </summary>
    public IDeviceEffect Effect { get; set; }

    /// <summary>
    /// The input index.
    /// </summary>
    public int InputIndex { get; set; }

    /// <summary>
    /// The input rectangle.
    /// </summary>
    public RectFloat InputRectangle { get; set; }

    /// <summary>
    /// Initializes a new instance of <see cref="EffectInputDescription"/>.
    /// </summary>
    /// <param name="effect">The effect.</param>
    /// <param name="inputIndex">The input index.</param>
    /// <param name="inputRectangle">The input rectangle.</param>
    public EffectInputDescription(IDeviceEffect effect, int inputIndex, RectFloat inputRectangle)
    {
        // Effect is not validated and may be null.
        Effect = effect;
        InputIndex = inputIndex;
        InputRectangle = inputRectangle;
    }

    /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>    
    public readonly bool Equals(EffectInputDescription other) => this.Equals(in other);

    /// <summary>
    /// Prefers the in overload so the struct is not copied.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in EffectInputDescription other)
    {
        // Effects are compared by innermost reference, so two different wrappers over the same
        // effect count as equal.
        return ObjectRefExtensions.InnermostRefEquals(this.Effect, other.Effect)
            && this.InputIndex == other.InputIndex
            && this.InputRectangle.Equals(other.InputRectangle);
    }

    /// <inheritdoc/>
    public override readonly bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    public static bool operator ==(in EffectInputDescription a, in EffectInputDescription b)
    {
        return ObjectRefExtensions.InnermostRefEquals(a.Effect, b.Effect)
            && a.InputIndex == b.InputIndex
            && a.InputRectangle == b.InputRectangle;
    }

    public static bool operator !=(in EffectInputDescription a, in EffectInputDescription b)
    {
        return !(a == b);
    }

    /// <inheritdoc/>
    public override readonly int GetHashCode()
    {
        return
            HashCodeUtil.CombineHashCodes(
                this.Effect.GetInnermostRef()?.GetHashCode() ?? 0,
                this.InputIndex,
                this.InputRectangle.GetHashCode());
    }
}
