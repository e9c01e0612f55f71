/*
 * Holds the descriptive metadata of an effect (display name, author, category and description)
 * along with a read-only list of property descriptions. The strings are stored as given, with no
 * validation. Indexing, Count and enumeration all read from the property list built in the
 * constructor.
 */
using System.Collections;
using System.Collections.Generic;
using PaintDotNet.Collections;

namespace PaintDotNet.Direct2D1;

internal sealed class EffectPropertiesInfo
    : IReadOnlyList<EffectPropertyInfo>
{
    public string DisplayName { get; }

    public string Author { get; }

    public string Category { get; }

    public string Description { get; }

    private readonly IReadOnlyList<EffectPropertyInfo> properties;

    public EffectPropertyInfo this[int index]
    {
        get => this.properties[index];
    }

    public int Count => this.properties.Count;

    public EffectPropertiesInfo(string displayName, string author, string category, string description, IEnumerable<EffectPropertyInfo> properties)
    {
        DisplayName = displayName;
        Author = author;
        Category = category;
        Description = description;
        this.properties = properties.AsOrToImmutableArray();
    }

    public IEnumerator<EffectPropertyInfo> GetEnumerator() => this.properties.GetEnumerator();
    /// <summary>
    /// The non-generic enumerator forwards to the generic one, so both walk the same stored list.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
}
