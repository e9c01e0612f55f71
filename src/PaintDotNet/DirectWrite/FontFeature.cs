namespace PaintDotNet.DirectWrite;

/// <summary>
/// An OpenType font feature to apply to a run of text: its four-character tag (packed as the native
/// DWRITE_FONT_FEATURE_TAG does, first character in the low byte) and its parameter, 1 to enable a
/// feature and 0 to disable it, or an index for features that pick among alternates.
/// </summary>
public readonly struct FontFeature
    : IEquatable<FontFeature>
{
    private readonly uint nameTag;
    private readonly uint parameter;

    public uint NameTag => this.nameTag;

    public uint Parameter => this.parameter;

    public FontFeature(uint nameTag, uint parameter)
    {
        this.nameTag = nameTag;
        this.parameter = parameter;
    }

    public bool Equals(FontFeature other) => this.nameTag == other.nameTag && this.parameter == other.parameter;

    public override bool Equals(object? obj) => obj is FontFeature other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(this.nameTag, this.parameter);

    public static bool operator ==(FontFeature left, FontFeature right) => left.Equals(right);

    public static bool operator !=(FontFeature left, FontFeature right) => !left.Equals(right);
}
