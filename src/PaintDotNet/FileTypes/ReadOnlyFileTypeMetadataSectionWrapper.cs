/*
 * Base for read-only views of a metadata section. It holds a reference to the inner section and
 * relays its Changed event. It only subscribes to the inner event while at least one handler is
 * attached to the wrapper. Subclasses add the typed members and Clone.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.FileTypes
{
    internal abstract class ReadOnlyFileTypeMetadataSectionWrapper<TInterface>
        : RefTrackedObject
        , IReadOnlyFileTypeMetadataSection
        where TInterface : class, IReadOnlyFileTypeMetadataSection
    {
        private TInterface? innerRef;
        private EventHandler? changed;

        /// <summary>
        /// Typed clone supplied by each subclass; ICloneable.Clone below forwards here.
        /// </summary>
        public abstract TInterface Clone();

        public ReadOnlyFileTypeMetadataSectionWrapper(TInterface innerRef)
        {
            this.innerRef = innerRef.CreateRef<TInterface>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only on the disposing path is the inner object touched to unsubscribe; the
                // finalizer path leaves it alone.
                this.innerRef!.Changed -= this.OnChanged;
            }

            this.changed = null;

            this.innerRef.Free(disposing);

            base.Dispose(disposing);
        }

        protected TInterface InnerRef => this.innerRef!;

        public FileTypeMetadataSectionKind Kind => this.InnerRef.Kind;

        public event EventHandler? Changed
        {
            add
            {
                // Taking the lock keeps the null check and the subscribe together, so two threads
                // adding handlers at once cannot both subscribe to the inner event.
                lock (this.Sync)
                {
                    if (this.changed is null)
                    {
                        this.innerRef!.Changed += this.OnChanged;
                    }

                    this.changed += value;
                }
            }

            remove
            {
                lock (this.Sync)
                {
                    this.changed -= value;

                    // After the last handler is removed, the wrapper detaches from the inner
                    // section so it no longer listens for changes.
                    if (this.changed is null)
                    {
                        this.innerRef!.Changed -= this.OnChanged;
                    }
                }
            }
        }

        private void OnChanged(object? sender, EventArgs e)
        {
            // The inner section's sender is passed on unchanged, so handlers see the inner object
            // as sender, not the wrapper.
            this.changed?.Invoke(sender, e);
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
