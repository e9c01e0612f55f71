/*
 * Creates the metadata objects handed to effects, in three forms: one over file-type document
 * metadata, one over a classic Metadata object, and a shared empty one. The two non-empty forms
 * read EXIF and IPTC items on first access and cache the lists. The classic form also caches its
 * XMP packet and takes a lock around each first read. The file-type form reads XMP from its source
 * on every access.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.FileTypes;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;

namespace PaintDotNet.Effects
{
    internal static class EffectDocumentMetadata
    {
        /// <summary>
        /// One shared instance for all callers; CreateEmpty hands out a fresh reference to it
        /// rather than a new object.
        /// </summary>
        private static readonly IEffectDocumentMetadata empty = new EmptyImpl();

        public static IEffectDocumentMetadata CreateEmpty()
        {
            return empty.CreateRef();
        }

        public static IEffectDocumentMetadata Create(IReadOnlyFileTypeDocumentMetadata metadata)
        {
            // The caller keeps its own reference, because Impl takes a separate one in its
            // constructor.
            return new Impl(metadata);
        }

        public static IEffectDocumentMetadata CreateClassic(Metadata classicMetadata)
        {
            // The classic metadata is stored as given: no reference is taken, and ClassicImpl has
            // no Dispose override that would release it.
            return new ClassicImpl(classicMetadata);
        }

        private sealed class Impl
            : RefTrackedObject,
            IEffectDocumentMetadata
        {
            private IReadOnlyFileTypeDocumentMetadata metadata;
            private IReadOnlyList<ExifPropertyItem> exifPropertyItems;
            private IReadOnlyList<IptcPropertyItem> iptcPropertyItems;

            public Impl(IReadOnlyFileTypeDocumentMetadata metadata)
            {
                this.metadata = metadata.CreateRef();
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref metadata, disposing);
                base.Dispose(disposing);
            }

            public IReadOnlyList<ExifPropertyItem> ExifPropertyItems
            {
                get
                {
                    // Built on first read by copying the items into an immutable array; later
                    // reads return the cached array without touching the source. No lock is taken
                    // here.
                    return this.exifPropertyItems ??= metadata.Exif.Items.ToImmutableArray();
                }
            }

            public IReadOnlyList<IptcPropertyItem> IptcPropertyItems
            {
                get
                {
                    return this.iptcPropertyItems ??= metadata.Iptc.Items.ToImmutableArray();
                }
            }

            /// <summary>
            /// Not cached: each read goes to the source's XMP packet.
            /// </summary>
            public XmpPacket? XmpPacket => metadata.Xmp.XmpPacket;

            void IInternalImpl.InternalImplementationOnly()
            {
            }
        }

        private sealed class ClassicImpl
            : RefTrackedObject,
            IEffectDocumentMetadata
        {
            private readonly Metadata metadata;
            /// <summary>
            /// One lock guards all three lazy fields, and each property checks its field again
            /// inside the lock, so two threads racing on a first read do not both run the fetch.
            /// </summary>
            private readonly Lock sync = new Lock();

            private IReadOnlyList<ExifPropertyItem> exifPropertyItems;
            private IReadOnlyList<IptcPropertyItem> iptcPropertyItems;
            /// <summary>
            /// Needed because a null packet is a valid result; the flag stops TryGetXmpPacket from
            /// running again when the document has no packet.
            /// </summary>
            private bool haveRetrievedXmpPacket;
            private XmpPacket? xmpPacket;

            public ClassicImpl(Metadata metadata)
            {
                this.metadata = metadata;
            }

            public IReadOnlyList<ExifPropertyItem> ExifPropertyItems
            {
                get
                {
                    if (this.exifPropertyItems is null)
                    {
                        using (sync.EnterScope())
                        {
                            if (this.exifPropertyItems is null)
                            {
                                this.exifPropertyItems = metadata.GetExifPropertyItems();
                            }
                        }
                    }

                    return this.exifPropertyItems;
                }
            }

            public IReadOnlyList<IptcPropertyItem> IptcPropertyItems
            {
                get
                {
                    if (this.iptcPropertyItems is null)
                    {
                        using (sync.EnterScope())
                        {
                            if (this.iptcPropertyItems is null)
                            {
                                this.iptcPropertyItems = metadata.GetIptcPropertyItems();
                            }
                        }
                    }

                    return this.iptcPropertyItems;
                }
            }

            public XmpPacket? XmpPacket
            {
                get
                {
                    // NOTE: Double-checked locking
                    if (this.xmpPacket is null)
                    {
                        using (sync.EnterScope())
                        {
                            // Tested instead of xmpPacket, so when the packet is null a later read
                            // still takes the lock but does not call TryGetXmpPacket again.
                            if (!haveRetrievedXmpPacket)
                            {
                                xmpPacket = metadata.TryGetXmpPacket();
                                this.haveRetrievedXmpPacket = true;
                            }
                        }
                    }

                    return this.xmpPacket;
                }
            }

            void IInternalImpl.InternalImplementationOnly()
            {
            }
        }

        private sealed class EmptyImpl
            : RefTrackedObject,
            IEffectDocumentMetadata
        {
            public EmptyImpl()
            {
            }

            /// <summary>
            /// Collection expressions give empty lists, so callers can enumerate them without null
            /// checks.
            /// </summary>
            public IReadOnlyList<ExifPropertyItem> ExifPropertyItems => [];

            public IReadOnlyList<IptcPropertyItem> IptcPropertyItems => [];

            /// <summary>
            /// No XMP packet, matching the empty EXIF and IPTC lists.
            /// </summary>
            public XmpPacket? XmpPacket => null;

            void IInternalImpl.InternalImplementationOnly()
            {
            }
        }
    }
}
