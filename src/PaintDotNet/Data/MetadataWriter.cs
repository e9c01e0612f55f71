/*
 * Collects EXIF property items and writes them to an encoder's first frame in a single Commit. It
 * holds its own references to the encoder and the frame. Commit passes the collected items to the
 * virtual CommitExifPropertyItems and then releases both references.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal abstract class MetadataWriter
        : Disposable
    {
        private IBitmapEncoder? encoder;
        private IBitmapFrameEncode? frame0;
        private bool hasCommitted;

        protected IBitmapEncoder Encoder => encoder!;
        protected IBitmapFrameEncode Frame0 => frame0!;

        protected MetadataWriter(IBitmapEncoder encoder, IBitmapFrameEncode frame0)
        {
            Validate.Begin()
             .IsNotNull(encoder, nameof(encoder))
             .IsNotNull(frame0, nameof(frame0))
             .Check();

            this.encoder = encoder.CreateRef();
            this.frame0 = frame0.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref encoder, disposing);
            DisposableUtil.Free(ref frame0, disposing);

            // Drops any items still queued when the writer is disposed without committing.
            exifPropertyItems.Clear();

            base.Dispose(disposing);
        }

        private void VerifyNotCommitted()
        {
            if (hasCommitted)
            {
                throw new InvalidOperationException();
            }
        }

        public void AddExifPropertyItem(ExifPropertyItem propertyItem)
        {
            VerifyNotCommitted();

            exifPropertyItems.Add(propertyItem);
        }

        private List<ExifPropertyItem> exifPropertyItems = new List<ExifPropertyItem>();

        /// <summary>
        /// Commit works once. After it, AddExifPropertyItem and a second Commit both throw
        /// InvalidOperationException, and Encoder and Frame0 no longer hold a reference.
        /// hasCommitted is set only after the subclass call returns, so an exception there leaves
        /// the writer uncommitted with its items still queued.
        /// </summary>
        public void Commit()
        {
            VerifyNotCommitted();

            CommitExifPropertyItems(exifPropertyItems);
            exifPropertyItems.Clear();

            hasCommitted = true;

            DisposableUtil.Free(ref frame0);
            DisposableUtil.Free(ref encoder);
        }

        protected virtual void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems)
        {
        }
    }
}
