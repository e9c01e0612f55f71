/*
 * Mutable XMP metadata section whose packet can be changed only through a transaction. A
 * transaction starts with the owner's current packet, collects edits on its own, and writes the
 * final packet back to the owner on Commit. If neither Cancel nor Commit was called, disposing the
 * transaction also writes the packet back. The transaction holds a reference to the owner until it
 * is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeXmpMetadata
    : FileTypeXmpMetadataBase,
      IFileTypeXmpMetadata
{
    public FileTypeXmpMetadata()
    {
    }

    public FileTypeXmpMetadata(XmpPacket? xmpPacket)
        : base(xmpPacket)
    {
    }

    /// <summary>
    /// Starts from the source's XmpPacket value; nothing else is taken from the source.
    /// </summary>
    public FileTypeXmpMetadata(IReadOnlyFileTypeXmpMetadata source)
        : this(source.XmpPacket)
    {
    }

    /// <summary>
    /// Re-exposes the protected base property as public and read-only, so outside code must use a
    /// transaction to change it.
    /// </summary>
    public new XmpPacket? XmpPacket => base.XmpPacket;

    public IFileTypeXmpMetadataTransaction CreateTransaction()
    {
        return new Transaction(this);
    }

    IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction()
    {
        return this.CreateTransaction();
    }

    /// <summary>
    /// Called only by the nested Transaction; assigning the base property raises Changed on the
    /// owner.
    /// </summary>
    private void Commit(XmpPacket? xmpPacket)
    {
        base.XmpPacket = xmpPacket;
    }

    private sealed class Transaction
        : FileTypeXmpMetadataBase,
          IFileTypeXmpMetadataTransaction
    {
        private readonly FileTypeXmpMetadata owner;
        private IObjectRef? ownerRef;
        private bool canceled;
        private bool committed;

        public Transaction(FileTypeXmpMetadata owner)
            : base(owner.XmpPacket)
        {
            this.owner = owner;
            this.ownerRef = owner.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing without Cancel or an explicit Commit commits implicitly, so a using block
            // saves its edits by default.
            if (disposing && !this.canceled && !this.committed)
            {
                this.Commit();
            }

            // Released after the implicit commit above, so the owner is still referenced while the
            // packet is written back.
            DisposableUtil.Free(ref this.ownerRef, disposing);
            base.Dispose(disposing);
        }

        public new XmpPacket? XmpPacket
        {
            get => base.XmpPacket;
            set => base.XmpPacket = value;
        }

        public void Clear()
        {
            // Committing after Clear sets the owner's packet to null.
            this.XmpPacket = null;
        }

        public void Cancel()
        {
            this.canceled = true;
        }

        public void Commit()
        {
            // Commit after Cancel throws, while a second Commit writes the packet to the owner
            // again.
            if (this.canceled)
            {
                throw new InvalidOperationException();
            }

            this.owner.Commit(this.XmpPacket);
            this.committed = true;
        }

        public void ReplaceFrom(IReadOnlyFileTypeXmpMetadata source)
        {
            this.XmpPacket = source.XmpPacket;
        }
    }
}
