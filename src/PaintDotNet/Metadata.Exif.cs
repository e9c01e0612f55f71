/*
 * Keeps EXIF and IPTC property items in lists and holds one XMP packet. Every mutation is reported
 * through OnChanged, except the bulk replacement in OnReplaceWithDataFrom. Getters return new
 * arrays, so callers can change what they get back without altering the stored lists. EXIF items
 * are found and removed either by their key's Path or by the ColorContextUtil test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Imaging;

namespace PaintDotNet;

/// <summary>
/// The EXIF and IPTC property items and the XMP packet of the metadata.
/// </summary>
partial class Metadata
{
    /// <summary>
    /// Items keep their insertion order, and duplicates are allowed because Add and AddRange do not
    /// look for existing entries.
    /// </summary>
    private readonly List<ExifPropertyItem> exifPropertyItems = new();
    private readonly List<IptcPropertyItem> iptcPropertyItems = new();
    private XmpPacket? xmpPacket;

    /// <summary>
    /// Puts the source's list contents and packet in place of this object's, without raising
    /// OnChanged.
    /// </summary>
    partial void OnReplaceWithDataFrom(Metadata source)
    {
        this.exifPropertyItems.Clear();
        this.exifPropertyItems.AddRange(source.exifPropertyItems);
        this.iptcPropertyItems.Clear();
        this.iptcPropertyItems.AddRange(source.iptcPropertyItems);
        this.xmpPacket = source.xmpPacket;
    }

    /// <summary>
    /// The XMP packet, or null when the image has none.
    /// </summary>
    public XmpPacket? TryGetXmpPacket() => this.xmpPacket;

    /// <summary>
    /// Null removes the packet.
    /// </summary>
    public void SetXmpPacket(XmpPacket? xmpPacket)
    {
        this.xmpPacket = xmpPacket;
        OnChanged();
    }

    public ExifPropertyItem[] GetExifPropertyItems() => this.exifPropertyItems.ToArray();

    /// <summary>
    /// Matching compares Path only; when nothing matches, the result is an empty array.
    /// </summary>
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
        // OnChanged runs even when items is empty.
        this.exifPropertyItems.AddRange(items);
        OnChanged();
    }

    public void RemoveExifPropertyItems(ExifPropertyKey key)
    {
        // OnChanged runs only when at least one item was actually removed.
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
        // Always notifies, even if the list was already empty.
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
}
