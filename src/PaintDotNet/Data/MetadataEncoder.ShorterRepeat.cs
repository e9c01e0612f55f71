/*
 * Buffers EXIF and IPTC property items and one XMP packet for a single image frame, then writes
 * them all in one Commit call. Subclasses supply the per-format writers through the TryCreate
 * factories, and the TryGet accessors create a writer only when Commit first needs it, caching any
 * non-null one for disposal. Commit handles EXIF, then IPTC, then XMP. Once Commit has finished,
 * any further Add, Set or Commit call throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal abstract class MetadataEncoder
        : Disposable,
          IMetadataEncoder
    {
        /// <summary>
        /// Pending items are kept in call order and handed to the writer as one list at Commit.
        /// </summary>
        private readonly List<ExifPropertyItem> exifPropertyItems = new();
        private readonly List<IptcPropertyItem> iptcPropertyItems = new();

        private IBitmapEncoder target;
        private IBitmapFrameEncode frame0;
        private bool hasCommitted;

        private IExifEncoder? exifEncoder;
        private IIptcEncoder? iptcEncoder;
        private IXmpEncoder? xmpEncoder;
        private XmpPacket? xmpPacket;

        protected IBitmapEncoder Target => this.target;

        protected IBitmapFrameEncode Frame0 => this.frame0;

        protected MetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
        {
            Validate.Begin()
                .IsNotNull(target, nameof(target))
                .IsNotNull(frame0, nameof(frame0))
                .Check();

            // References are taken through CreateRef and freed in Dispose, together with the
            // lazily created writers.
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
            this.exifPropertyItems?.Clear();
            base.Dispose(disposing);
        }

        private void VerifyNotCommitted()
        {
            if (this.hasCommitted)
            {
                // Reached once Commit has run; the buffers were cleared then, so anything added
                // afterwards would never be written.
                throw new InvalidOperationException();
            }
        }

        public void AddExifPropertyItem(ExifPropertyItem propertyItem)
        {
            this.VerifyNotCommitted();
            this.exifPropertyItems.Add(propertyItem);
        }

        public void AddIptcPropertyItem(IptcPropertyItem propertyItem)
        {
            this.VerifyNotCommitted();
            this.iptcPropertyItems.Add(propertyItem);
        }

        public void SetXmpPacket(XmpPacket? xmpPacket)
        {
            this.VerifyNotCommitted();
            // Passing null clears a packet set earlier, so Commit then writes no XMP.
            this.xmpPacket = xmpPacket;
        }

        public void Commit()
        {
            this.VerifyNotCommitted();

            // Each section is written only when it has data, so a format with nothing pending
            // never creates its writer. If the factory returns null, the items are still cleared
            // and dropped.
            if (this.exifPropertyItems.Any())
            {
                this.TryGetExifEncoder()?.CommitExifPropertyItems(this.exifPropertyItems);
                this.exifPropertyItems.Clear();
            }

            if (this.iptcPropertyItems.Any())
            {
                this.TryGetIptcEncoder()?.CommitIptcPropertyItems(this.iptcPropertyItems);
                this.iptcPropertyItems.Clear();
            }

            if (this.xmpPacket is not null)
            {
                this.TryGetXmpEncoder()?.CommitXmpPacket(this.xmpPacket);
                this.xmpPacket = null;
            }

            // Set only after all three sections ran; if a writer throws, hasCommitted stays false.
            this.hasCommitted = true;
        }

        protected abstract IExifEncoder? TryCreateExifEncoder();
        protected IExifEncoder? TryGetExifEncoder()
        {
            // The ??= calls the factory again on a later call if it returned null; a non-null
            // writer is cached and disposed with this encoder.
            return this.exifEncoder ??= this.TryCreateExifEncoder();
        }

        protected abstract IIptcEncoder? TryCreateIptcEncoder();
        protected IIptcEncoder? TryGetIptcEncoder()
        {
            return this.iptcEncoder ??= this.TryCreateIptcEncoder();
        }

        protected abstract IXmpEncoder? TryCreateXmpEncoder();
        protected IXmpEncoder? TryGetXmpEncoder()
        {
            return this.xmpEncoder ??= this.TryCreateXmpEncoder();
        }
    }
}
