using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet;

/// <summary>
/// The metadata of a document or a layer: the user's own name/value pairs here, and the EXIF and
/// IPTC property items the image came with (the colour context among the EXIF items) in
/// Metadata.Exif.cs.
/// </summary>
internal sealed partial class Metadata
{
    private readonly Dictionary<string, string> userValues = new(StringComparer.Ordinal);

    public event EventHandler? Changed;

    public string? GetUserValue(string name) => this.userValues.TryGetValue(name, out string? value) ? value : null;

    public void SetUserValue(string name, string value)
    {
        this.userValues[name] = value;
        OnChanged();
    }

    public void RemoveUserValue(string name)
    {
        if (this.userValues.Remove(name))
        {
            OnChanged();
        }
    }

    public KeyValuePair<string, string>[] GetUserValues() => this.userValues.ToArray();

    /// <summary>
    /// The user's name/value pairs, as an array the caller owns.
    /// </summary>
    public KeyValuePair<string, string>[] ToKeyValueArray() => GetUserValues();

    /// <summary>
    /// Replaces the user's name/value pairs with the given ones.
    /// </summary>
    public void ReplaceWithDataFrom(KeyValuePair<string, string>[] data)
    {
        this.userValues.Clear();

        foreach (KeyValuePair<string, string> kvp in data)
        {
            this.userValues[kvp.Key] = kvp.Value;
        }

        OnChanged();
    }

    /// <summary>
    /// Replaces everything with a copy of another metadata's contents.
    /// </summary>
    public void ReplaceWithDataFrom(Metadata source)
    {
        if (ReferenceEquals(source, this))
        {
            return;
        }

        this.userValues.Clear();

        foreach (KeyValuePair<string, string> kvp in source.userValues)
        {
            this.userValues[kvp.Key] = kvp.Value;
        }

        OnReplaceWithDataFrom(source);
        OnChanged();
    }

    partial void OnReplaceWithDataFrom(Metadata source);

    private void OnChanged()
    {
        this.Changed?.Invoke(this, EventArgs.Empty);
    }
}
