/*
 * Base for writing metadata to a bitmap encoder: callers queue EXIF, IPTC and custom items and an
 * XMP packet, then call Commit once. Commit hands each kind that has content to an encoder made on
 * demand by an abstract factory, in the order EXIF, IPTC, XMP, custom, then empties the queues and
 * marks itself committed. After that, adding EXIF or IPTC items, setting XMP or committing again
 * throws InvalidOperationException. Dispose releases the target and frame references and any
 * encoders made.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PaintDotNet.Imaging;

internal abstract class MetadataEncoder
    : Disposable,
    IMetadataEncoder
{
    private IBitmapEncoder target;
    protected IBitmapEncoder Target => this.target;

    private IBitmapFrameEncode frame0;
    protected IBitmapFrameEncode Frame0 => this.frame0;

    /// <summary>
    /// Set at the end of Commit and checked by VerifyNotCommitted.
    /// </summary>
    private bool hasCommitted;

    private IExifMetadataEncoder? exifEncoder;
    private IIptcMetadataEncoder? iptcEncoder;
    private IXmpMetadataEncoder? xmpEncoder;
    private ICustomMetadataEncoder? customEncoder;

    protected IReadOnlyList<ExifPropertyItem> ExifPropertyItems => this.exifPropertyItems;
    protected IReadOnlyList<IptcPropertyItem> IptcPropertyItems => this.iptcPropertyItems;
    protected XmpPacket? XmpPacket => this.xmpPacket;
    protected IReadOnlyList<CustomPropertyItem> CustomPropertyItems => this.customPropertyItems;

    private List<ExifPropertyItem> exifPropertyItems = [];
    private List<IptcPropertyItem> iptcPropertyItems = [];
    private XmpPacket? xmpPacket;
    private List<CustomPropertyItem> customPropertyItems = [];

    protected MetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        // Both arguments must be non-null, and this is checked before any reference is taken.
        Validate.Begin().IsNotNull(target, nameof(target)).IsNotNull(frame0, nameof(frame0)).Check();
        this.target = target.CreateRef();
        this.frame0 = frame0.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.target, disposing);
        DisposableUtil.Free(ref this.frame0, disposing);

        DisposableUtil.Free(ref this.exifEncoder, disposing);
        DisposableUtil.Free(ref this.iptcEncoder, disposing);
        DisposableUtil.Free(ref this.xmpEncoder, disposing);
        DisposableUtil.Free(ref this.customEncoder, disposing);

        // The lists are cleared only on an explicit dispose, while the XMP packet is dropped in
        // both cases.
        if (disposing)
        {
            this.exifPropertyItems?.Clear();
            this.iptcPropertyItems?.Clear();
            this.customPropertyItems?.Clear();
        }

        this.xmpPacket = null;

        base.Dispose(disposing);
    }

    private void VerifyNotCommitted()
    {
        if (this.hasCommitted)
        {
            throw new InvalidOperationException();
        }
    }

    public void AddExifPropertyItem(ExifPropertyItem propertyItem)
    {
        VerifyNotCommitted();
        this.exifPropertyItems.Add(propertyItem);
    }

    public void AddIptcPropertyItem(IptcPropertyItem propertyItem)
    {
        VerifyNotCommitted();
        this.iptcPropertyItems.Add(propertyItem);
    }

    public void SetXmpPacket(XmpPacket xmpPacket)
    {
        VerifyNotCommitted();
        this.xmpPacket = xmpPacket;
    }

    public void AddCustomPropertyItem(CustomPropertyItem propertyItem)
    {
        this.customPropertyItems.Add(propertyItem);
    }

    /// <summary>
    /// The queues are cleared only after all four On methods run, since those methods read the
    /// queued items through the protected properties. If any of them throws, hasCommitted stays
    /// false.
    /// </summary>
    public void Commit()
    {
        VerifyNotCommitted();
        OnCommitExifMetadata();
        OnCommitIptcMetadata();
        OnCommitXmpMetadata();
        OnCommitCustomMetadata();
        this.exifPropertyItems.Clear();
        this.iptcPropertyItems.Clear();
        this.xmpPacket = null;
        this.customPropertyItems.Clear();
        this.hasCommitted = true;
    }

    /// <summary>
    /// No EXIF encoder is created when there are no items, and when the factory gives null the
    /// items are not written.
    /// </summary>
    protected virtual void OnCommitExifMetadata()
    {
        if (this.ExifPropertyItems.Any())
        {
            this.TryGetExifMetadataEncoder()?.CommitExifPropertyItems(this.ExifPropertyItems);
        }
    }

    protected virtual void OnCommitIptcMetadata()
    {
        if (this.IptcPropertyItems.Any())
        {
            this.TryGetIptcMetadataEncoder()?.CommitIptcPropertyItems(this.IptcPropertyItems);
        }
    }

    /// <summary>
    /// Only a packet that has been set causes the XMP encoder to be created.
    /// </summary>
    protected virtual void OnCommitXmpMetadata()
    {
        if (this.XmpPacket is XmpPacket xmpPacket)
        {
            this.TryGetXmpMetadataEncoder()?.CommitXmpPacket(xmpPacket);
        }
    }

    protected virtual void OnCommitCustomMetadata()
    {
        if (this.CustomPropertyItems.Any())
        {
            this.TryGetCustomMetadataEncoder()?.CommitCustomPropertyItems(this.CustomPropertyItems);
        }
    }

    protected abstract IExifMetadataEncoder? TryCreateExifMetadataEncoder();
    protected abstract IIptcMetadataEncoder? TryCreateIptcMetadataEncoder();
    protected abstract IXmpMetadataEncoder? TryCreateXmpMetadataEncoder();
    protected abstract ICustomMetadataEncoder? TryCreateCustomMetadataEncoder();

    /// <summary>
    /// A null from any of these factories isn't kept, so it is asked again on each call.
    /// </summary>
    protected IExifMetadataEncoder? TryGetExifMetadataEncoder() => this.exifEncoder ??= TryCreateExifMetadataEncoder();
    protected IIptcMetadataEncoder? TryGetIptcMetadataEncoder() => this.iptcEncoder ??= TryCreateIptcMetadataEncoder();
    protected IXmpMetadataEncoder? TryGetXmpMetadataEncoder() => this.xmpEncoder ??= TryCreateXmpMetadataEncoder();
    protected ICustomMetadataEncoder? TryGetCustomMetadataEncoder() => this.customEncoder ??= TryCreateCustomMetadataEncoder();
}
