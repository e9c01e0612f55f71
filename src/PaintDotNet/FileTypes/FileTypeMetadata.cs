/*
 * Holds metadata sections that subclasses register, at most one per kind, and hands out new
 * references to them typed as either a read-only or a mutable interface. Each entry records both
 * interface types at registration, and the kinds are also kept in registration order. One handler,
 * shared by every distinct section, forwards section changes to this object's Changed event. That
 * handler reaches this object only through a weak reference, and when a section fires after the
 * metadata is collected or disposed, the handler unsubscribes itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;

namespace PaintDotNet.FileTypes
{
    internal abstract class FileTypeMetadata
        : RefTrackedObject, IFileTypeMetadata
    {
        /// <summary>
        /// Pairs a section with the interface types used when a caller asks for a read-only or a
        /// mutable reference to it.
        /// </summary>
        private readonly struct SectionEntry
        {
            public SectionEntry(IFileTypeMetadataSection section, Type readOnlyInterfaceType, Type mutableInterfaceType)
            {
                this.Section = section;
                this.ReadOnlyInterfaceType = readOnlyInterfaceType;
                this.MutableInterfaceType = mutableInterfaceType;
            }
            public IFileTypeMetadataSection Section { get; }
            public Type ReadOnlyInterfaceType { get; }
            public Type MutableInterfaceType { get; }
        }

        private readonly Dictionary<FileTypeMetadataSectionKind, SectionEntry> sectionsByKind = [];
        /// <summary>
        /// Kinds in registration order, exposed directly as SectionKinds.
        /// </summary>
        private readonly List<FileTypeMetadataSectionKind> sectionKinds = [];
        /// <summary>
        /// Sections that already have the change handler attached, compared by reference identity,
        /// so that no section is subscribed twice.
        /// </summary>
        private readonly HashSet<IReadOnlyFileTypeMetadataSection> sections = new(ObjectRefIdentityEqualityComparer.Instance);
        private EventHandler? sectionChangedHandler;

        protected FileTypeMetadata()
        {
            // Held weakly, so the handler stored on each section does not keep this metadata
            // object reachable.
            var weakThis = new WeakReference<FileTypeMetadata>(this);

            // Declared before it is assigned so that the lambda can refer to itself when detaching
            // from a section.
            EventHandler? sectionChangedEventHandler = null;

            sectionChangedEventHandler = (sender, e) =>
            {
                sender = sender.NotNull();
                var _this = weakThis.TryGetTarget();
                // When the metadata has been collected or disposed, the section drops this handler
                // instead of forwarding the change.
                if (_this is null || _this.IsDisposed)
                {
                    ((IReadOnlyFileTypeMetadataSection)sender).Changed -= sectionChangedEventHandler!;
                }
                else
                {
                    _this.OnSectionChanged();
                }
            };

            this.sectionChangedHandler = sectionChangedEventHandler;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the shared handler before disposing, so a disposed section cannot call
                // back into this object.
                foreach (var section in this.sections)
                {
                    section.Changed -= this.sectionChangedHandler;
                    section.Dispose();
                }

                foreach (var entry in this.sectionsByKind.Values)
                {
                    entry.Section.Dispose();
                }

                this.sectionsByKind.Clear();
                this.sectionKinds.Clear();
            }

            this.sectionChangedHandler = null;

            base.Dispose(disposing);
        }

        protected void RegisterSection<TReadOnly, TMutable>(TMutable section)
            where TReadOnly : class, IReadOnlyFileTypeMetadataSection
            where TMutable : class, IFileTypeMetadataSection, TReadOnly
        {
            // Dictionary.Add throws on a kind that is already registered, before the kind list or
            // the subscriptions are touched.
            this.sectionsByKind.Add(section.Kind, new SectionEntry(section, typeof(TReadOnly), typeof(TMutable)));
            this.sectionKinds.Add(section.Kind);

            if (!this.sections.Contains(section))
            {
                section.Changed += this.sectionChangedHandler;
                this.sections.Add(section);
            }
        }

        public event EventHandler? Changed;
        protected virtual void OnChanged() => this.Changed.Raise(this);

        private void OnSectionChanged() => this.OnChanged();

        public IReadOnlyList<FileTypeMetadataSectionKind> SectionKinds => this.sectionKinds;

        public bool TryGetSection(
            FileTypeMetadataSectionKind sectionKind,
            [NotNullWhen(true)] out IReadOnlyFileTypeMetadataSection? section)
        {
            if (this.sectionsByKind.TryGetValue(sectionKind, out var actualSection))
            {
                // Each successful call makes a new reference through CreateRef, typed as the
                // read-only interface recorded at registration.
                section = (IReadOnlyFileTypeMetadataSection)actualSection.Section.CreateRef(actualSection.ReadOnlyInterfaceType);
                return true;
            }

            section = null;
            return false;
        }

        public bool TryGetSection(
            FileTypeMetadataSectionKind sectionKind,
            [NotNullWhen(true)] out IFileTypeMetadataSection? section)
        {
            if (this.sectionsByKind.TryGetValue(sectionKind, out var actualSection))
            {
                // Same lookup as above, but the new reference is typed as the mutable interface
                // recorded at registration.
                section = (IFileTypeMetadataSection)actualSection.Section.CreateRef(actualSection.MutableInterfaceType);
                return true;
            }

            section = null;
            return false;
        }

        public abstract IFileTypeMetadata Clone();
        object ICloneable.Clone() => this.Clone();

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
    }
}
