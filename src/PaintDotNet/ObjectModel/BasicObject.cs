/*
 * Tracks changes inside Freezable values held by its dependency properties and reports them
 * through a per-property callback taken from BasicPropertyMetadata. When a property changes,
 * OnPropertyChanged moves the change registration from the old Freezable to the new one through
 * ChangeNotificationManager, using the property as sink context, but only if the metadata carries
 * a SubPropertyChangedCallback. Reports come back through IObjectChangedSink.OnObjectChanged,
 * which recovers the property from that context and hands it to OnSubPropertyChanged, where the
 * callback runs.
 */
using PaintDotNet.Windows;
using System.Collections.Concurrent;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal class BasicObject
        : DependencyObject2
        , IObjectChangedSink
    {
        public BasicObject()
            : base()
        {
        }

        protected sealed override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            return base.ShouldSerializeProperty(dp);
        }

        protected internal PropertyMetadata GetPropertyMetadata(DependencyProperty property)
        {
            // GetMetadata with this object returns the metadata registered for this object's type,
            // so overrides made for derived types are honoured.
            return property.GetMetadata(this);
        }

        protected internal TMetadata? TryGetPropertyMetadata<TMetadata>(DependencyProperty property)
            where TMetadata : PropertyMetadata
        {
            // Yields null when the registered metadata is plain PropertyMetadata or some other
            // type, which callers treat as having no sub-property callback.
            return GetPropertyMetadata(property) as TMetadata;
        }

        protected virtual bool ShouldSubscribeToSubProperties(DependencyProperty property)
        {
            return this.TryGetPropertyMetadata<BasicPropertyMetadata>(property)?.SubPropertyChangedCallback is not null;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            Freezable? oldFreezable = e.OldValue as Freezable;
            Freezable? newFreezable = e.NewValue as Freezable;

            if (oldFreezable is not null || newFreezable is not null)
            {
                // The same instance on both sides needs no change, so its existing registration is
                // left as it is.
                if (ShouldSubscribeToSubProperties(e.Property) && !ReferenceEquals(oldFreezable, newFreezable))
                {
                    if (oldFreezable is not null)
                    {
                        ChangeNotificationManager.RemoveChangedSink(oldFreezable, this, e.Property);
                    }

                    if (newFreezable is not null)
                    {
                        ChangeNotificationManager.AddChangedSink(newFreezable, this, e.Property);
                    }
                }
            }

            base.OnPropertyChanged(e);
        }

        void IObjectChangedSink.OnObjectChanged(object source, object? sinkContext)
        {
            // The context is the DependencyProperty handed to AddChangedSink above; it tells which
            // property's value changed when one object watches several Freezables.
            DependencyProperty property = (DependencyProperty)sinkContext.NotNull();
            OnSubPropertyChanged(source, property);
        }

        protected virtual void OnSubPropertyChanged(object source, DependencyProperty property)
        {
            // The metadata is read again when the report arrives, and nothing happens if it has no
            // callback.
            if (this.TryGetPropertyMetadata<BasicPropertyMetadata>(property) is { SubPropertyChangedCallback: { } spcc })
            {
                spcc(this, property);
            }
        }
    }
}
