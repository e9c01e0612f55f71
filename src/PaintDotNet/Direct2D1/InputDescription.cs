namespace PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;

/// <doc-path path="Direct2D1/D2D1_INPUT_DESCRIPTION" name=""/>
public struct InputDescription
    : IEquatable<InputDescription>
{
    /// <doc-path path="Direct2D1/D2D1_INPUT_DESCRIPTION/filter" name=""/>
    public TextureFilter Filter { get; set; }

    /// <doc-path path="Direct2D1/D2D1_INPUT_DESCRIPTION/levelOfDetailCount" name=""/>
    public int LevelOfDetailCount { get; set; }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="InputDescription"/> struct.
    /// </summary>
    public InputDescription(TextureFilter filter, int levelOfDetailCount = 0)
    {
        // The level-of-detail count defaults to 0 when it is not passed. Nothing checks its range.
        this.Filter = filter;
        this.LevelOfDetailCount = levelOfDetailCount;
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="InputDescription"/>.
    /// </summary>
    public readonly bool Equals(InputDescription other)
    {
        // The filter and the count are compared as plain values, so Equals and == always agree.
        return
            this.Filter == other.Filter &&
            this.LevelOfDetailCount == other.LevelOfDetailCount;
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="InputDescription"/>.<br/>
    /// </summary>
    public override readonly bool Equals(
        [NotNullWhen(true)]
        object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="InputDescription"/>.<br/>
    /// </summary>
    public static bool operator ==(InputDescription a, InputDescription b)
    {
        return
            a.Filter == b.Filter &&
            a.LevelOfDetailCount == b.LevelOfDetailCount;
    }

    /// <summary>
    /// Determines whether this instance does not equal another object of type <see cref="InputDescription"/>.<br/>
    /// </summary>
    public static bool operator !=(InputDescription a, InputDescription b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Gets a hash code for this object.
    /// </summary>
    public override readonly int GetHashCode()
    {
        // The filter is hashed as its integer value, and the count is used directly as its own
        // hash.
        return HashCodeUtil.CombineHashCodes(
            (int)this.Filter,
            this.LevelOfDetailCount);
    }
}
