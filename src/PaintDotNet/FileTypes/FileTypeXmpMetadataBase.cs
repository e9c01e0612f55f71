/*
 * Shared state for XMP metadata objects and their transactions: one nullable packet whose setter
 * raises Changed on every assignment, even when the value does not change. Clone builds a separate
 * FileTypeXmpMetadata that starts with the same packet.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypeXmpMetadataBase
    : RefTrackedObject,
      IReadOnlyFileTypeXmpMetadata
{
    private XmpPacket? xmpPacket;

    protected FileTypeXmpMetadataBase()
    {
    }

    protected FileTypeXmpMetadataBase(XmpPacket? xmpPacket)
    {
        // Goes through the setter, so Changed is raised during construction, before any handler
        // can be attached.
        this.XmpPacket = xmpPacket;
    }

    public FileTypeMetadataSectionKind Kind => FileTypeMetadataSectionKind.Xmp;

    protected XmpPacket? XmpPacket
    {
        get => this.xmpPacket;

        set
        {
            this.xmpPacket = value;
            this.OnChanged();
        }
    }

    public event EventHandler? Changed;

    protected virtual void OnChanged()
    {
        this.Changed.Raise(this);
    }

    XmpPacket? IReadOnlyFileTypeXmpMetadata.XmpPacket => this.XmpPacket;

    public IFileTypeXmpMetadata Clone()
    {
        return new FileTypeXmpMetadata(this);
    }

    object ICloneable.Clone()
    {
        return this.Clone();
    }
}
