/*
 * Base for read-only views of file-type metadata. It keeps a reference to the inner metadata and
 * relays its Changed event, subscribing only while the wrapper has handlers. Subclasses call
 * RegisterSection, normally while they are being built, to add the section wrappers they expose.
 * The wrapper then owns those sections, answers lookups from them and frees them on dispose. Clone
 * is passed through to the inner metadata.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes
{
    internal abstract class ReadOnlyFileTypeMetadataWrapperBase<TMetadata>
        : RefTrackedObject
        , IReadOnlyFileTypeMetadata
        where TMetadata : class, IReadOnlyFileTypeMetadata
    {
        private TMetadata? metadata;
        private EventHandler? changed;

        /// <summary>
        /// The dictionary answers lookups by kind, and the list keeps SectionKinds in the order the
        /// sections were registered.
        /// </summary>
        private readonly Dictionary<FileTypeMetadataSectionKind, IReadOnlyFileTypeMetadataSection> sectionsByKind = new();
        private readonly List<FileTypeMetadataSectionKind> sectionKinds = new();

        protected ReadOnlyFileTypeMetadataWrapperBase(TMetadata metadata)
        {
            this.metadata = metadata.CreateRef<TMetadata>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.metadata!.Changed -= this.OnMetadataChanged;

                // Registered sections belong to this wrapper, so it frees them here; callers hold
                // only the references they got from TryGetSection.
                this.sectionsByKind.Values.FreeItems();
                this.sectionsByKind.Clear();
                this.sectionKinds.Clear();
            }

            this.changed = null;

            this.metadata.Free(disposing);

            base.Dispose(disposing);
        }

        protected TMetadata Metadata => this.metadata!;

        protected void RegisterSection<TSection>(TSection section)
            where TSection : class, IReadOnlyFileTypeMetadataSection
        {
            // A kind that is already registered makes Dictionary.Add throw before the list is
            // touched, so the dictionary and the list stay in step.
            this.sectionsByKind.Add(section.Kind, section);
            this.sectionKinds.Add(section.Kind);
        }

        protected IReadOnlyFileTypeMetadataSection GetSection(FileTypeMetadataSectionKind sectionKind)
        {
            // The indexer throws KeyNotFoundException for a kind that was never registered.
            return this.sectionsByKind[sectionKind];
        }

        public event EventHandler? Changed
        {
            add
            {
                lock (this.Sync)
                {
                    if (this.changed is null)
                    {
                        // This is the first handler, so the wrapper subscribes to the inner
                        // metadata; later adds only extend the local delegate.
                        this.metadata!.Changed += this.OnMetadataChanged;
                    }

                    this.changed += value;
                }
            }

            remove
            {
                lock (this.Sync)
                {
                    this.changed -= value;

                    if (this.changed is null)
                    {
                        // When no handlers remain, the wrapper unsubscribes from the inner
                        // metadata, so nothing is relayed until a handler is added again.
                        this.metadata!.Changed -= this.OnMetadataChanged;
                    }
                }
            }
        }

        private void OnMetadataChanged(object? sender, EventArgs e)
        {
            this.changed?.Invoke(sender, e);
        }

        public IReadOnlyList<FileTypeMetadataSectionKind> SectionKinds => this.sectionKinds;

        public bool TryGetSection(
            FileTypeMetadataSectionKind sectionKind,
            [NotNullWhen(true)] out IReadOnlyFileTypeMetadataSection? section)
        {
            if (this.sectionsByKind.TryGetValue(sectionKind, out IReadOnlyFileTypeMetadataSection? result))
            {
                // The caller gets a new reference that it must free; the entry in the dictionary
                // keeps its own reference.
                section = result.CreateRef();
                return true;
            }
            else
            {
                section = null;
                return false;
            }
        }

        IFileTypeMetadata IReadOnlyFileTypeMetadata.Clone()
        {
            // Clones the inner metadata, not the wrapper, so the registered section wrappers play
            // no part in the result.
            return this.metadata!.Clone();
        }

        object ICloneable.Clone()
        {
            return this.metadata!.Clone();
        }
    }
}
