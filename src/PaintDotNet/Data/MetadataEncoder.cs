/*
 * Collects EXIF items, IPTC items and one XMP packet from callers, then writes them in a single
 * Commit through per-kind writers that a subclass supplies. Each writer is created only when
 * Commit first has something of that kind to write. When a factory returns null, that kind's
 * queued data is dropped. Commit can succeed once; after that every Add, Set and Commit call
 * throws InvalidOperationException. The refs to the target encoder and first frame, and any
 * writers created, are released on Dispose.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal abstract class MetadataEncoder
        : Disposable, IMetadataEncoder
    {
        private IBitmapEncoder target;
        private IBitmapFrameEncode frame0;
        /// <summary>
        /// Set only at the end of a Commit that completes, so if a writer throws, the flag stays
        /// false and the items of the kind that threw are still queued.
        /// </summary>
        private bool hasCommitted = false;

        /// <summary>
        /// Each writer field stays null until its TryGet method first asks the subclass factory for
        /// one.
        /// </summary>
        private IExifEncoder? exifEncoder = null;
        private IIptcEncoder? iptcEncoder = null;
        private IXmpEncoder? xmpEncoder = null;

        private XmpPacket? xmpPacket = null;

        /// <summary>
        /// A null return means the format can't hold that kind of metadata, so Commit discards
        /// whatever was queued for it.
        /// </summary>
        protected abstract IExifEncoder? TryCreateExifEncoder();
        protected abstract IIptcEncoder? TryCreateIptcEncoder();
        protected abstract IXmpEncoder? TryCreateXmpEncoder();

        protected IBitmapEncoder Target => this.target;
        protected IBitmapFrameEncode Frame0 => this.frame0;

        /// <summary>
        /// Validate throws if either argument is null, before any ref is taken.
        /// </summary>
        protected MetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            Validate.Begin()
                .IsNotNull(target, nameof(target))
                .IsNotNull(frame0, nameof(frame0))
                .Check();

            // Keeps the refs from CreateRef so the encoder and frame stay usable until Dispose
            // frees them.
            this.target = target.CreateRef();
            this.frame0 = frame0.CreateRef();
        }

        /// <summary>
        /// Pending items in the order they were added; Commit hands each list over whole.
        /// </summary>
        private List<ExifPropertyItem> exifPropertyItems = new();
        private List<IptcPropertyItem> iptcPropertyItems = new();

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

        public void Commit()
        {
            VerifyNotCommitted();

            // A kind is committed only if something was queued, so no writer is created for an
            // empty kind; the list is cleared even when no writer exists.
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

            this.hasCommitted = true;
        }

        /// <summary>
        /// A null result isn't cached, so for an unsupported kind the factory is asked again on
        /// every call.
        /// </summary>
        protected IExifEncoder? TryGetExifEncoder()
        {
            if (this.exifEncoder is null)
            {
                this.exifEncoder = this.TryCreateExifEncoder();
            }

            return this.exifEncoder;
        }

        protected IIptcEncoder? TryGetIptcEncoder()
        {
            if (this.iptcEncoder is null)
            {
                this.iptcEncoder = this.TryCreateIptcEncoder();
            }

            return this.iptcEncoder;
        }

        protected IXmpEncoder? TryGetXmpEncoder()
        {
            if (this.xmpEncoder is null)
            {
                this.xmpEncoder = this.TryCreateXmpEncoder();
            }

            return this.xmpEncoder;
        }
    }
}
