using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Imaging;

namespace PaintDotNet;

/// <summary>
/// The metadata of a document or a layer: the user's own name/value pairs, and the EXIF and IPTC
/// property items the image came with (the colour context among the EXIF items).
/// </summary>
public sealed class Metadata
{
    private readonly Dictionary<string, string> userValues = new(StringComparer.Ordinal);
    private readonly List<ExifPropertyItem> exifPropertyItems = new();
    private readonly List<IptcPropertyItem> iptcPropertyItems = new();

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

        this.exifPropertyItems.Clear();
        this.exifPropertyItems.AddRange(source.exifPropertyItems);
        this.iptcPropertyItems.Clear();
        this.iptcPropertyItems.AddRange(source.iptcPropertyItems);
        OnChanged();
    }

    public ExifPropertyItem[] GetExifPropertyItems() => this.exifPropertyItems.ToArray();

    public ExifPropertyItem[] GetExifPropertyItems(ExifPropertyKey key)
        => this.exifPropertyItems.Where(epi => epi.Path == key.Path).ToArray();

    public ExifPropertyItem[] GetColorContextExifPropertyItems()
        => this.exifPropertyItems.Where(ColorContextUtil.IsColorContextExifPropertyItem).ToArray();

    public void AddExifPropertyItem(ExifPropertyItem item)
    {
        ArgumentNullException.ThrowIfNull(item);
        this.exifPropertyItems.Add(item);
        OnChanged();
    }

    public void AddExifPropertyItems(IEnumerable<ExifPropertyItem> items)
    {
        this.exifPropertyItems.AddRange(items);
        OnChanged();
    }

    public void RemoveExifPropertyItems(ExifPropertyKey key)
    {
        if (this.exifPropertyItems.RemoveAll(epi => epi.Path == key.Path) > 0)
        {
            OnChanged();
        }
    }

    public void RemoveColorContextExifPropertyItems()
    {
        if (this.exifPropertyItems.RemoveAll(ColorContextUtil.IsColorContextExifPropertyItem) > 0)
        {
            OnChanged();
        }
    }

    public void ClearExifPropertyItems()
    {
        this.exifPropertyItems.Clear();
        OnChanged();
    }

    /// <summary>
    /// TopLeft (no turn) when the image carries no orientation.
    /// </summary>
    public ExifOrientation GetExifOrientation() => this.exifPropertyItems.GetExifOrientation();

    public IptcPropertyItem[] GetIptcPropertyItems() => this.iptcPropertyItems.ToArray();

    public void AddIptcPropertyItems(IEnumerable<IptcPropertyItem> items)
    {
        this.iptcPropertyItems.AddRange(items);
        OnChanged();
    }

    public void ClearIptcPropertyItems()
    {
        this.iptcPropertyItems.Clear();
        OnChanged();
    }

    private void OnChanged()
    {
        this.Changed?.Invoke(this, EventArgs.Empty);
    }
}
