using System.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Encapsulates a Guid that defines a metadata item's format type.
/// </summary>
[DebuggerDisplay("{GetName()}")]
public readonly struct MetadataFormat
    : IEquatable<MetadataFormat>
{
    private readonly Guid guid;

    /// <summary>
    /// Gets the <see cref="Guid"/> of this metadata block.
    /// </summary>
    public Guid Guid => guid;

    /// <summary>
    /// Converts a <see cref="Guid"/> to a <see cref="MetadataFormat"/>.
    /// </summary>
    /// <param name="guid">The <see cref="Guid"/> to convert.</param>
    /// <returns>A new <see cref="MetadataFormat"/> containing the <see cref="Guid"/> value.</returns>
    public static explicit operator MetadataFormat(Guid guid) => new MetadataFormat(guid);

    /// <summary>
    /// Converts a <see cref="MetadataFormat"/> to its underlying <see cref="Guid"/>.
    /// </summary>
    /// <param name="metadataFormat">The <see cref="MetadataFormat"/> to convert.</param>
    /// <returns>The <see cref="Guid"/> inside the <see cref="MetadataFormat"/>.</returns>
    public static explicit operator Guid(MetadataFormat metadataFormat) => metadataFormat.Guid;

    /// <summary>
    /// Initializes a new instance of the <see cref="MetadataFormat"/> struct.
    /// </summary>
    /// <param name="guid">The Guid that contains this metadata block's format type.</param>
    public MetadataFormat(Guid guid) => this.guid = guid;

    /// <summary>
    /// Gets the string representation of this metadata format. 
    /// </summary>
    /// <returns>The string value.</returns>
    public override string ToString() => guid.ToString();

    /// <inheritdoc />
    public bool Equals(MetadataFormat other) => guid.Equals(other.guid);

    /// <inheritdoc cref="Equals(MetadataFormat)" />
    public override bool Equals(object? obj) => EquatableUtil.Equals(this, obj);

    /// <inheritdoc />
    public static bool operator ==(MetadataFormat a, MetadataFormat b) => a.Equals(b);

    /// <inheritdoc />
    public static bool operator !=(MetadataFormat a, MetadataFormat b) => !(a == b);

    /// <inheritdoc />
    public override int GetHashCode() => guid.GetHashCode();

    /// <summary>
    /// If this <see cref="MetadataFormat"/> is one of the known builtin formats, the name of that format is returned.
    /// </summary>
    /// <returns>The name of this format if known, or <see cref="Guid.ToString()"/> otherwise.</returns>
    public string GetName()
    {
        // Scans the public static properties of MetadataFormats by reflection on every call, so
        // the cost grows with the number of known formats. The result is not cached.
        foreach (var property in typeof(MetadataFormats).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
        {
            // Properties of any other type are skipped. The getters build a new value each time,
            // so the match compares the Guid values, not instances.
            if (property.PropertyType == typeof(MetadataFormat)
                && ((MetadataFormat)(property.GetValue(null)!)).guid == guid)
            {
                // If two properties shared a Guid, the first one reflection returns would win.
                // Reflection does not promise an order.
                return property.Name;
            }
        }

        // Formats that are not listed in MetadataFormats fall back to the plain Guid text, the
        // same text ToString gives.
        return guid.ToString();
    }

    /// <summary>
    /// Private and uncalled here. It shapes the value for a debug dump so that the name and the
    /// Guid show together.
    /// </summary>
    private object ToDump() => new
    {
        Name = GetName(),
        Guid,
    };
}
