/*
 * Holds a string-to-string property map whose keys compare ordinally and ignore case, stored in a
 * SnapshottableDictionary that can be exported or replaced as an immutable snapshot. Writes
 * through the indexer or Add, and reads through the indexer or TryGetValue, validate the key
 * first, and writes validate the value too. Serialize writes the entries as one JSON object, and
 * Deserialize rebuilds a bag by adding each JSON property back through Add.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypePropertyBag
    : IFileTypePropertyBag
    , IInternalImpl
    , Json.IJsonSerializable<FileTypePropertyBag>
{
    /// <summary>
    /// Lookups fold case ordinally, so "Author" and "AUTHOR" address the same entry.
    /// </summary>
    private static readonly IEqualityComparer<string> keyComparer = StringComparer.OrdinalIgnoreCase;
    private readonly SnapshottableDictionary<string, string> entries;

    public FileTypePropertyBag()
    {
        this.entries = new(keyComparer);
    }

    public FileTypePropertyBag(IEnumerable<KeyValuePair<string, string>> items)
    {
        // ToImmutableDictionary applies keyComparer, so items whose keys differ only by case
        // collide, and it throws if their values differ. Entries added here skip ValidateKey and
        // ValidateValue.
        this.entries = new(items.ToImmutableDictionary(keyComparer), keyComparer);
    }

    public FileTypePropertyBag(ImmutableDictionary<string, string> snapshot)
    {
        // The snapshot is used as given, with no per-entry validation.
        this.entries = new(snapshot, keyComparer);
    }

    private static string ValidateKey(string key)
    {
        Validate.IsNotNull(key);

        // A key such as "a\0b" is rejected with ArgumentException.
        if (key.Contains('\0'))
        {
            throw new ArgumentException("Keys cannot contain null characters", nameof(key));
        }

        return key;
    }

    private static string ValidateValue(string value)
    {
        return Validate.IsNotNull(value);
    }

    public string this[string key]
    {
        // The key is validated before the lookup, so a null key fails in Validate rather than
        // inside the dictionary.
        get => this.entries[ValidateKey(key)];
        set => this.entries[ValidateKey(key)] = ValidateValue(value);
    }

    public ICollection<string> Keys => this.entries.Keys;

    IEnumerable<string> IReadOnlyDictionary<string, string>.Keys => this.entries.Keys;

    public ICollection<string> Values => this.entries.Values;

    IEnumerable<string> IReadOnlyDictionary<string, string>.Values => this.entries.Values;

    public int Count => this.entries.Count;

    public bool IsReadOnly => false;

    public void Add(string key, string value)
    {
        this.entries.Add(ValidateKey(key), ValidateValue(value));
    }

    public void Add(KeyValuePair<string, string> item) => Add(item.Key, item.Value);

    public void Clear()
    {
        this.entries.Clear();
    }

    public bool Contains(KeyValuePair<string, string> item)
    {
        return this.entries.Contains(item);
    }

    public bool ContainsKey(string key)
    {
        return this.entries.ContainsKey(key);
    }

    public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
    {
        this.entries.CopyTo(array, arrayIndex);
    }

    public ImmutableDictionary<string, string> GetSnapshot()
    {
        return this.entries.GetSnapshot();
    }

    public bool Remove(string key)
    {
        return this.entries.Remove(key);
    }

    public bool Remove(KeyValuePair<string, string> item)
    {
        return this.entries.Remove(item);
    }

    public void SetSnapshot(ImmutableDictionary<string, string> snapshot)
    {
        this.entries.SetSnapshot(snapshot);
    }

    public bool TryGetValue(string key, [NotNullWhen(true)] out string? value)
    {
        return this.entries.TryGetValue(ValidateKey(key), out value);
    }

    public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
    {
        return this.entries.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public static FileTypePropertyBag Deserialize(Newtonsoft.Json.Linq.JObject jsonObject)
    {
        // The empty collection expression builds the bag through the parameterless constructor,
        // which sets up the shared case-insensitive comparer.
        FileTypePropertyBag result = [];

        foreach (var property in jsonObject.Properties())
        {
            // Each property's value token is stored as its ToString() text.
            result.Add(property.Name, property.Value.ToString().NotNull("property.Value.ToString()"));
        }

        return result;
    }

    static object Json.IJsonSerializable.Deserialize(Newtonsoft.Json.Linq.JObject jsonObject) => Deserialize(jsonObject);

    public void Serialize(Newtonsoft.Json.JsonWriter writer)
    {
        writer.WriteStartObject();

        // Keys are sorted with the default string comparer, so the same contents always serialize
        // in the same order, whatever order they were inserted in.
        foreach (var key in this.Keys.Order())
        {
            var value = this[key];
            writer.WriteProperty(key, value);
        }

        writer.WriteEndObject();
    }
}
