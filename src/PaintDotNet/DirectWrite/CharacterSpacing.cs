namespace PaintDotNet.DirectWrite;

/// <summary>
/// The spacing added around each character of a range of a text layout, as set with
/// SetCharacterSpacing: before and after the character, and the smallest advance width it keeps.
/// </summary>
public readonly struct CharacterSpacing
    : IEquatable<CharacterSpacing>
{
    private readonly float leadingSpacing;
    private readonly float trailingSpacing;
    private readonly float minimumAdvanceWidth;

    public float LeadingSpacing => this.leadingSpacing;

    public float TrailingSpacing => this.trailingSpacing;

    /// <summary>Must not be negative.</summary>
    public float MinimumAdvanceWidth => this.minimumAdvanceWidth;

    public CharacterSpacing(float leadingSpacing, float trailingSpacing, float minimumAdvanceWidth)
    {
        this.leadingSpacing = leadingSpacing;
        this.trailingSpacing = trailingSpacing;
        this.minimumAdvanceWidth = minimumAdvanceWidth;
    }

    public bool Equals(CharacterSpacing other) =>
        this.leadingSpacing.Equals(other.leadingSpacing) &&
        this.trailingSpacing.Equals(other.trailingSpacing) &&
        this.minimumAdvanceWidth.Equals(other.minimumAdvanceWidth);

    public override bool Equals(object? obj) => obj is CharacterSpacing other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(this.leadingSpacing, this.trailingSpacing, this.minimumAdvanceWidth);

    public static bool operator ==(CharacterSpacing left, CharacterSpacing right) => left.Equals(right);

    public static bool operator !=(CharacterSpacing left, CharacterSpacing right) => !left.Equals(right);
}
