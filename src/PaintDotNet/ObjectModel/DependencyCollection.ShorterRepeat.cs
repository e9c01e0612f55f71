/*
 * A Freezable list of DependencyObjects backed by an ObservableCollection. Each mutator brackets
 * the change in WritePreamble and WritePostscript, so thread and frozen checks run and Changed
 * fires. Item additions and removals are reported through OnFreezablePropertyChanged, linking
 * items into this Freezable the way WPF links Freezable-valued properties. The inner collection's
 * CollectionChanged and PropertyChanged are re-raised with this collection as the sender. The
 * clone and freeze overrides rebuild the inner collection item by item according to the requested
 * kind of copy.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Animation;

namespace PaintDotNet.ObjectModel
{
    public class DependencyCollection<T>
        : DependencyResource,
        IList<T>, IReadOnlyList<T>,
        INotifyCollectionChanged,
        INotifyPropertyChanged,
        IObjectChangedSink
        where T : DependencyObject
    {
        public DependencyCollection()
        {
            SetCollection(new ObservableCollection<T>());
        }

        public DependencyCollection(IEnumerable<T> collection)
        {
            SetCollection(new ObservableCollection<T>(collection));
        }

        public DependencyCollection(int capacity)
        {
            SetCollection(new ObservableCollection<T>());
        }

        /// <summary>
        /// Assigned only through SetCollection, which keeps the item links and event wiring
        /// consistent with it.
        /// </summary>
        private ObservableCollection<T> collection;

        /// <summary>
        /// Swapping the inner collection is allowed only while nobody outside subscribes to this
        /// object's events. The forwarding delegates are cached in fields so that the same
        /// instances can be unsubscribed from the old collection. The old items are unlinked before
        /// the new items are linked.
        /// </summary>
        private void SetCollection(ObservableCollection<T> newCollection)
        {
            Validate.IsNotNull(newCollection, nameof(collection));

            if (this.collectionChanged != null ||
                this.propertyChanged != null)
            {
                ExceptionUtil.ThrowInvalidOperationException("Already have external event subscribers for CollectionChanged or PropertyChanged");
            }

            if (this.onCollectionCollectionChanged is null)
            {
                this.onCollectionCollectionChanged = new NotifyCollectionChangedEventHandler(OnCollectionCollectionChanged);
            }

            if (this.onCollectionPropertyChanged is null)
            {
                this.onCollectionPropertyChanged = new PropertyChangedEventHandler(OnCollectionPropertyChanged);
            }

            ObservableCollection<T> oldCollection = this.collection;
            
            if (oldCollection != null)
            {
                OnRemoved(oldCollection);
                oldCollection.CollectionChanged -= this.onCollectionCollectionChanged;
                ((INotifyPropertyChanged)oldCollection).PropertyChanged -= this.onCollectionPropertyChanged;
            }

            this.collection = newCollection;
            OnAdded(newCollection);

            newCollection.CollectionChanged += this.onCollectionCollectionChanged;
            ((INotifyPropertyChanged)newCollection).PropertyChanged += this.onCollectionPropertyChanged;
        }

        /// <summary>
        /// Builds an empty instance of exactly DependencyCollection&lt;T&gt;; for derived types the
        /// base implementation creates the instance.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            if (this.GetType() == typeof(DependencyCollection<T>))
            {
                return new DependencyCollection<T>();
            }
            else
            {
                return base.CreateInstanceCore();
            }
        }

        public new DependencyCollection<T> Clone()
        {
            return (DependencyCollection<T>)base.Clone();
        }

        public new DependencyCollection<T> CloneCurrentValue()
        {
            return (DependencyCollection<T>)base.CloneCurrentValue();
        }

        private enum CloneCommonType
        {
            Clone,
            CloneCurrentValue,
            GetAsFrozen,
            GetCurrentValueAsFrozen
        }

        /// <summary>
        /// Non-Freezable items are shared by reference, and Freezable items are copied with the
        /// Freezable operation that matches cloneType. A copy that is not a T throws. The result
        /// replaces the empty collection the new instance was built with; SetCollection succeeds
        /// because a fresh clone has no subscribers yet.
        /// </summary>
        private void CloneCommon(DependencyCollection<T> source, CloneCommonType cloneType)
        {
            int count = source.collection.Count;
            ObservableCollection<T> newCollection = new ObservableCollection<T>();

            foreach (T value in source.collection)
            {
                T result;
                var freezableValue = value as Freezable;

                if (freezableValue == null)
                {
                    result = value;
                }
                else
                {
                    switch (cloneType)
                    {
                        case CloneCommonType.Clone:
                            result = freezableValue.Clone() as T;
                            break;

                        case CloneCommonType.CloneCurrentValue:
                            result = freezableValue.CloneCurrentValue() as T;
                            break;

                        case CloneCommonType.GetAsFrozen:
                            result = freezableValue.GetAsFrozen() as T;
                            break;

                        case CloneCommonType.GetCurrentValueAsFrozen:
                            result = freezableValue.GetCurrentValueAsFrozen() as T;
                            break;

                        default:
                            throw ExceptionUtil.InvalidEnumArgumentException(cloneType, nameof(cloneType));
                    }

                    if (result == null)
                    {
                        ExceptionUtil.ThrowInvalidOperationException();
                    }
                }

                newCollection.Add(result);
            }

            SetCollection(newCollection);
        }

        protected override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);

            DependencyCollection<T> source = (DependencyCollection<T>)sourceFreezable;
            CloneCommon(source, CloneCommonType.Clone);
        }

        protected override void CloneCurrentValueCore(Freezable sourceFreezable)
        {
            base.CloneCurrentValueCore(sourceFreezable);

            DependencyCollection<T> source = (DependencyCollection<T>)sourceFreezable;
            CloneCommon(source, CloneCommonType.CloneCurrentValue);
        }

        /// <summary>
        /// Every Freezable item must freeze, and a plain DependencyObject qualifies only when its
        /// Dispatcher is null. Because of &amp;=, a single failing item fails the whole check; when
        /// isChecking is true, Freezable.Freeze only tests and changes nothing.
        /// </summary>
        protected override bool FreezeCore(bool isChecking)
        {
            bool result = base.FreezeCore(isChecking);

            foreach (T value in this.collection)
            {
                var freezableValue = value as Freezable;
                if (freezableValue != null)
                {
                    result &= Freezable.Freeze(freezableValue, isChecking);
                }
                else
                {
                    result &= value.Dispatcher == null;
                }
            }

            return result;
        }

        protected override void GetAsFrozenCore(Freezable sourceFreezable)
        {
            base.GetAsFrozenCore(sourceFreezable);

            DependencyCollection<T> source = (DependencyCollection<T>)sourceFreezable;
            CloneCommon(source, CloneCommonType.GetAsFrozen);
        }

        protected override void GetCurrentValueAsFrozenCore(Freezable sourceFreezable)
        {
            base.GetCurrentValueAsFrozenCore(sourceFreezable);

            DependencyCollection<T> source = (DependencyCollection<T>)sourceFreezable;
            CloneCommon(source, CloneCommonType.GetCurrentValueAsFrozen);
        }

        private void OnAdded<TItems>(TItems items)
            where TItems : IEnumerable<T>
        {
            foreach (T item in items)
            {
                OnAdded(item);
            }
        }

        private void OnAdded(T item)
        {
            // A null old value with the item as new value links the item in; OnRemoved passes them
            // the other way round to unlink.
            OnFreezablePropertyChanged(null, item);
        }

        private void OnRemoved(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                OnRemoved(item);
            }
        }

        private void OnRemoved(T item)
        {
            OnFreezablePropertyChanged(item, null);
        }

        public int IndexOf(T item)
        {
            ReadPreamble();
            return collection.IndexOf(item);
        }

        /// <summary>
        /// The inner collection raises CollectionChanged during Insert, so OnAdded runs between the
        /// preamble and the postscript.
        /// </summary>
        public void Insert(int index, T item)
        {
            WritePreamble();
            collection.Insert(index, item);
            WritePostscript();
        }

        public void RemoveAt(int index)
        {
            WritePreamble();
            collection.RemoveAt(index);   
            WritePostscript();
        }

        public T this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                ReadPreamble();
                return collection[index];
            }

            // Assigning the same reference raises nothing. A real replacement raises a Replace
            // event that unlinks the old item and links the new one.
            set
            {
                WritePreamble();

                // Only fire a changed event if something changed
                if (!ReferenceEquals(collection[index], value))
                {    
                    collection[index] = value;
                    WritePostscript();
                }
            }
        }

        public void Add(T item)
        {
            WritePreamble();
            collection.Add(item);
            WritePostscript();
        }

        /// <summary>
        /// ObservableCollection.Clear raises Reset, which carries no OldItems, so the items are
        /// unlinked here before clearing. Clearing an empty collection raises no Changed event.
        /// </summary>
        public void Clear()
        {
            WritePreamble();
            
            if (Count > 0)
            {
                OnRemoved(collection);
                collection.Clear();
                
                WritePostscript();
            }
        }

        public bool Contains(T item)
        {
            ReadPreamble();
            return collection.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            ReadPreamble();
            collection.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                ReadPreamble();
                return collection.Count;
            }
        }

        /// <summary>
        /// Mirrors the frozen state, so ICollection users see a frozen collection as read-only.
        /// </summary>
        bool ICollection<T>.IsReadOnly
        {
            get
            {
                return this.IsFrozen;
            }
        }

        /// <summary>
        /// Changed fires only when an item was actually removed.
        /// </summary>
        public bool Remove(T item)
        {
            WritePreamble();
            bool result = collection.Remove(item);
            
            if (result)
            {
                WritePostscript();
            }

            return result;
        }

        /// <summary>
        /// ReadPreamble runs here eagerly, because the body of an iterator method does not run
        /// until the first MoveNext.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            ReadPreamble();
            return EnumerateItems();
        }

        private IEnumerator<T> EnumerateItems()
        {
            ReadPreamble();

            foreach (T item in collection)
            {
                yield return item;

                // Re-checks access each time enumeration resumes after a yield, since the caller
                // may have switched threads in between.
                ReadPreamble();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Subscribing or unsubscribing runs WritePreamble, so it throws on a frozen collection or
        /// from the wrong thread.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                WritePreamble();
                this.collectionChanged += value;
            }

            remove
            {
                WritePreamble();
                this.collectionChanged -= value;
            }
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                WritePreamble();
                this.propertyChanged += value;
            }

            remove
            {
                WritePreamble();
                this.propertyChanged -= value;
            }
        }

        /// <summary>
        /// Add, Remove and Replace first update the item links, then jump to the Move case to share
        /// the forwarding; Reset is only forwarded. Any other action throws.
        /// </summary>
        private void OnCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ReadPreamble();

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    OnAdded(e.NewItems.Cast<T>());
                    goto case NotifyCollectionChangedAction.Move;

                case NotifyCollectionChangedAction.Remove:
                    OnRemoved(e.OldItems.Cast<T>());
                    goto case NotifyCollectionChangedAction.Move;

                case NotifyCollectionChangedAction.Replace:
                    OnRemoved(e.OldItems.Cast<T>());
                    OnAdded(e.NewItems.Cast<T>());
                    goto case NotifyCollectionChangedAction.Move;

                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    this.collectionChanged?.Invoke(this, e);
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(e.Action, "e.Action");
            }
        }

        private void OnCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ReadPreamble();
            this.propertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Only runs WritePreamble, which performs the access and frozen checks; it raises nothing
        /// itself.
        /// </summary>
        void IObjectChangedSink.OnObjectChanged(object source, object sinkContext)
        {
            WritePreamble();
        }

        private NotifyCollectionChangedEventHandler collectionChanged;
        private PropertyChangedEventHandler propertyChanged;
        private NotifyCollectionChangedEventHandler onCollectionCollectionChanged;
        private PropertyChangedEventHandler onCollectionPropertyChanged;
    }
}
