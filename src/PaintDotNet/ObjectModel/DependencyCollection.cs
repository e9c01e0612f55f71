/*
 * Presents an ObservableCollection<T> as a Freezable list. Every read goes through ReadPreamble
 * and every edit through WritePreamble and WritePostscript, so access is checked against the
 * owning thread, writes fail once the list is frozen, and Changed fires after each edit. Items are
 * registered with OnFreezablePropertyChanged when they enter and unregistered when they leave,
 * either by direct calls or through the inner collection's CollectionChanged handler, which also
 * forwards the event to outside subscribers. The inner collection is replaced only by
 * SetCollection, at construction and during cloning. GetSnapshot caches a frozen copy, which
 * OnChanged and FreezeCore discard while bumping a version number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PpcCollections = System.Collections;

namespace PaintDotNet.ObjectModel
{
    public class DependencyCollection<T>
        : DependencyResource,
          IList<T>,
          IReadOnlyList<T>,
          ISnapshottableList<T>,
          INotifyCollectionChanged,
          INotifyPropertyChanged,
          IObjectChangedSink
        where T : DependencyObject
    {
        /// <summary>
        /// Replaced only through SetCollection, which keeps event hooks and item registration in
        /// step with it.
        /// </summary>
        private ObservableCollection<T> collection;

        /// <summary>
        /// Cached handlers for the inner collection's events, created once in SetCollection so that
        /// hooking and unhooking reuse the same delegates.
        /// </summary>
        private NotifyCollectionChangedEventHandler? onCollectionCollectionChanged;
        private PropertyChangedEventHandler? onCollectionPropertyChanged;
        /// <summary>
        /// Outside subscribers; the inner collection's events are re-raised to them with this
        /// collection as the sender.
        /// </summary>
        private NotifyCollectionChangedEventHandler? collectionChanged;
        private PropertyChangedEventHandler? propertyChanged;

        /// <summary>
        /// Cached frozen copy; null until GetSnapshot builds one, and null again after each
        /// invalidation.
        /// </summary>
        private FrozenSnapshot? snapshot;
        /// <summary>
        /// Rises on every invalidation, so a snapshot's Version shows which change it follows; for
        /// example, a snapshot taken at version 0 is followed, after one Add, by one taken at
        /// version 1.
        /// </summary>
        private long snapshotVersion;

        internal DependencyCollection()
            : base()
        {
            this.SetCollection([]);
        }

        internal DependencyCollection(IEnumerable<T> collection)
            : base()
        {
            this.SetCollection(new(collection));
        }

        internal DependencyCollection(params ReadOnlySpan<T> collection)
            : base()
        {
            // The span is copied into a List whose count is set with SetCount, and the list is
            // then spread into the ObservableCollection.
            List<T> list = new(collection.Length);

            CollectionsMarshal.SetCount(list, collection.Length);
            var listSpan = CollectionsMarshal.AsSpan(list);
            collection.CopyTo(listSpan);

            this.SetCollection([.. list]);
        }

        internal DependencyCollection(int capacity)
            : base()
        {
            // capacity is only here so that the subclass can call us with this info if they want
            this.SetCollection([]);
        }

        [MemberNotNull(nameof(collection))]
        private void SetCollection(ObservableCollection<T> newCollection)
        {
            Validate.IsNotNull(newCollection, nameof(collection));

            // Swapping the inner collection raises no CollectionChanged or PropertyChanged, so
            // outside subscribers would miss the change; the swap is therefore refused once any
            // exist.
            if (this.collectionChanged is not null || this.propertyChanged is not null)
            {
                ExceptionUtil.ThrowInvalidOperationException("Already have external event subscribers for CollectionChanged or PropertyChanged");
            }

            this.onCollectionCollectionChanged ??= this.OnCollectionCollectionChanged;
            this.onCollectionPropertyChanged ??= this.OnCollectionPropertyChanged;

            // On the first call collection is still null, so there is nothing to unhook.
            if (this.collection is ObservableCollection<T> oldCollection)
            {
                // unhook events for the old collection
                this.OnRemoved(oldCollection);
                oldCollection.CollectionChanged -= this.onCollectionCollectionChanged;
                ((INotifyPropertyChanged)oldCollection).PropertyChanged -= this.onCollectionPropertyChanged;
            }

            this.collection = newCollection;
            this.OnAdded(newCollection);
            newCollection.CollectionChanged += this.onCollectionCollectionChanged;
            ((INotifyPropertyChanged)newCollection).PropertyChanged += this.onCollectionPropertyChanged;
        }

        protected override Freezable CreateInstanceCore()
        {
            // Can't use 'is' for this check: this method must construct the same concrete type as 'this'.
            if (this.GetType() == typeof(DependencyCollection<T>))
            {
                return new DependencyCollection<T>();
            }
            else
            {
                return base.CreateInstanceCore();
            }
        }

        internal IListSnapshot<T> GetSnapshot()
        {
            // Throws when called from a thread other than the owning one.
            VerifyAccess();

            if (this.snapshot is null)
            {
                // Built on the first request after a change and reused until the next
                // invalidation, so repeated calls with no change in between return the same
                // instance.
                this.snapshot = new FrozenSnapshot(this, this.snapshotVersion);
            }

            return this.snapshot;
        }

        IListSnapshot<T> ISnapshottableList<T>.GetSnapshot() => this.GetSnapshot();

        private void InvalidateSnapshot()
        {
            this.snapshot = null;
            ++this.snapshotVersion;
        }

        /// <summary>
        /// OnChanged runs for this collection's own edits and for changes in registered Freezable
        /// items, so both kinds discard the snapshot.
        /// </summary>
        protected override void OnChanged()
        {
            this.InvalidateSnapshot();
            base.OnChanged();
        }

        public new DependencyCollection<T> Clone()
            => (DependencyCollection<T>)base.Clone();

        public new DependencyCollection<T> CloneCurrentValue()
            => (DependencyCollection<T>)base.CloneCurrentValue();

        private enum CloneCommonType
        {
            Clone,
            CloneCurrentValue,
            GetAsFrozen,
            GetCurrentValueAsFrozen
        }

        /// <summary>
        /// Builds a fresh inner collection for a copy: DependencyObjects that are not Freezable are
        /// shared by reference, Freezable items are copied by the method that matches cloneType,
        /// and a copy that is no longer a T throws.
        /// </summary>
        private void CloneCommon(DependencyCollection<T> source, CloneCommonType cloneType)
        {
            ObservableCollection<T> newCollection = [];

            foreach (T item in source.collection)
            {
                T? itemCopy;

                if (item is not Freezable freezableItem)
                {
                    itemCopy = item;
                }
                else
                {
                    Freezable freezableItemCopy = cloneType switch
                    {
                        CloneCommonType.Clone => freezableItem.Clone(),
                        CloneCommonType.CloneCurrentValue => freezableItem.CloneCurrentValue(),
                        CloneCommonType.GetAsFrozen => freezableItem.GetAsFrozen(),
                        CloneCommonType.GetCurrentValueAsFrozen => freezableItem.GetCurrentValueAsFrozen(),
                        _ => throw ExceptionUtil.InvalidEnumArgumentException(cloneType, nameof(cloneType))
                    };

                    itemCopy = freezableItemCopy as T;

                    if (itemCopy is null)
                    {
                        ExceptionUtil.ThrowInvalidOperationException();
                    }
                }

                newCollection.Add(itemCopy!);
            }

            // This instance is new, so no outside subscriber exists yet and SetCollection accepts
            // the swap.
            this.SetCollection(newCollection);
        }

        protected override void CloneCore(Freezable sourceFreezable)
        {
            Validate.IsNotNull(sourceFreezable, nameof(sourceFreezable));

            // The base copies the dependency properties first, and the list contents are then
            // copied from the source.
            base.CloneCore(sourceFreezable);

            DependencyCollection<T> source = (DependencyCollection<T>)sourceFreezable;
            this.CloneCommon(source, CloneCommonType.Clone);
        }

        protected override void CloneCurrentValueCore(Freezable sourceFreezable)
        {
            Validate.IsNotNull(sourceFreezable, nameof(sourceFreezable));

            base.CloneCurrentValueCore(sourceFreezable);

            DependencyCollection<T> source = (DependencyCollection<T>)sourceFreezable;
            this.CloneCommon(source, CloneCommonType.CloneCurrentValue);
        }

        protected override bool FreezeCore(bool isChecking)
        {
            // A check-only pass (isChecking true) must not change state, so the snapshot is
            // dropped only on a real freeze.
            if (!isChecking)
            {
                this.InvalidateSnapshot();
            }

            bool canFreeze = base.FreezeCore(isChecking);

            // Every item must be freezable for the whole collection to be; for example, two
            // Freezable items where one cannot freeze make the result false.
            foreach (T item in this.collection)
            {
                if (item is Freezable freezableItem)
                {
                    canFreeze &= Freezable.Freeze(freezableItem, isChecking);
                }
                else
                {
                    // A DependencyObject that is not Freezable counts only if it has no
                    // Dispatcher, meaning it is not tied to a thread.
                    canFreeze &= item.Dispatcher is null;
                }
            }

            return canFreeze;
        }

        protected override void GetAsFrozenCore(Freezable sourceFreezable)
        {
            Validate.IsNotNull(sourceFreezable, nameof(sourceFreezable));

            base.GetAsFrozenCore(sourceFreezable);

            DependencyCollection<T> source = (DependencyCollection<T>)sourceFreezable;
            this.CloneCommon(source, CloneCommonType.GetAsFrozen);
        }

        protected override void GetCurrentValueAsFrozenCore(Freezable sourceFreezable)
        {
            Validate.IsNotNull(sourceFreezable, nameof(sourceFreezable));

            base.GetCurrentValueAsFrozenCore(sourceFreezable);

            DependencyCollection<T> source = (DependencyCollection<T>)sourceFreezable;
            this.CloneCommon(source, CloneCommonType.GetCurrentValueAsFrozen);
        }

        private void OnAdded<TItems>(TItems? items)
            where TItems : class, IEnumerable<T>
        {
            if (items is not null)
            {
                foreach (T item in items)
                {
                    this.OnAdded(item);
                }
            }
        }

        /// <summary>
        /// Passing null as the old value and the item as the new one hooks the item in as a child,
        /// so a Freezable item's changes raise this collection's Changed.
        /// </summary>
        private void OnAdded(T item) => base.OnFreezablePropertyChanged(null, item);

        private void OnRemoved(IEnumerable<T>? items)
        {
            if (items is not null)
            {
                foreach (T item in items)
                {
                    this.OnRemoved(item);
                }
            }
        }

        /// <summary>
        /// The reverse step: the item as the old value and null as the new one detaches it.
        /// </summary>
        private void OnRemoved(T item) => base.OnFreezablePropertyChanged(item, null);

        public int IndexOf(T item)
        {
            ReadPreamble();
            return this.collection.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            WritePreamble();
            this.collection.Insert(index, item);
            WritePostscript();
        }

        public void RemoveAt(int index)
        {
            WritePreamble();
            this.collection.RemoveAt(index);
            WritePostscript();
        }

        public T this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                ReadPreamble();

                return this.collection[index];
            }

            set
            {
                WritePreamble();

                // Assigning the same instance is a no-op, raising neither a collection event nor
                // Changed.
                if (!ReferenceEquals(this.collection[index], value))
                {
                    this.collection[index] = value;
                    WritePostscript();
                }
            }
        }

        public void Add(T item)
        {
            WritePreamble();
            this.collection.Add(item);
            WritePostscript();
        }

        public void Clear()
        {
            WritePreamble();

            // Items are unregistered here because the inner Clear raises Reset, and the Reset case
            // unregisters nothing; an empty collection skips this step and raises no Changed.
            if (this.Count > 0)
            {
                this.OnRemoved(this.collection);
                this.collection.Clear();
                WritePostscript();
            }
        }

        public bool Contains(T item)
        {
            ReadPreamble();
            return this.collection.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            ReadPreamble();
            this.collection.CopyTo(array, arrayIndex);
        }

        public int Count 
        {
            get
            {
                ReadPreamble();
                return this.collection.Count;
            } 
        }

        /// <summary>
        /// A frozen collection rejects writes, so IsReadOnly follows IsFrozen.
        /// </summary>
        bool ICollection<T>.IsReadOnly => this.IsFrozen;

        public bool Remove(T item)
        {
            WritePreamble();
            bool removed = this.collection.Remove(item);

            // Changed fires only when an item was actually removed.
            if (removed)
            {
                WritePostscript();
            }

            return removed;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Checks now, because the iterator below runs none of its code until the first
            // MoveNext.
            ReadPreamble();
            return this.EnumerateItems();
        }

        private IEnumerator<T> EnumerateItems()
        {
            ReadPreamble();

            foreach (T item in this.collection)
            {
                yield return item;
                // Checked again after each yield, since the caller may resume the enumeration
                // later.
                ReadPreamble();
            }
        }

        PpcCollections.IEnumerator PpcCollections.IEnumerable.GetEnumerator() => this.GetEnumerator();

        public event NotifyCollectionChangedEventHandler? CollectionChanged
        {
            add
            {
                // WritePreamble makes subscribing fail on a frozen collection or from another
                // thread.
                WritePreamble();

                this.collectionChanged += value;
            }

            remove
            {
                WritePreamble();

                this.collectionChanged -= value;
            }
        }

        event PropertyChangedEventHandler? INotifyPropertyChanged.PropertyChanged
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

        private void OnCollectionCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            ReadPreamble();

            // Add, Remove and Replace first register or unregister the affected items and then
            // jump to the Move case to forward the event; Move and Reset are only forwarded.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.OnAdded(e.NewItems?.Cast<T>());
                    goto case NotifyCollectionChangedAction.Move;

                case NotifyCollectionChangedAction.Remove:
                    this.OnRemoved(e.OldItems?.Cast<T>());
                    goto case NotifyCollectionChangedAction.Move;

                case NotifyCollectionChangedAction.Replace:
                    this.OnRemoved(e.OldItems?.Cast<T>());
                    this.OnAdded(e.NewItems?.Cast<T>());
                    goto case NotifyCollectionChangedAction.Move;

                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    this.collectionChanged?.Invoke(this, e);
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(e.Action, "e.Action");
            }
        }

        private void OnCollectionPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            ReadPreamble();
            this.propertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Changes reported through the sink only run the write preamble, which does the access and
        /// frozen checks and raises nothing.
        /// </summary>
        void IObjectChangedSink.OnObjectChanged(object? source, object? sinkContext) => WritePreamble();

        /// <summary>
        /// Read-only view over a frozen copy of the collection made by ToFrozen, tagged with the
        /// version it was made at and the live collection it came from.
        /// </summary>
        private sealed class FrozenSnapshot
            : IListSnapshot<T>
        {
            private readonly DependencyCollection<T> source;
            private readonly DependencyCollection<T> snapshot;
            private readonly long version;

            public FrozenSnapshot(DependencyCollection<T> source, long version)
                : base()
            {
                this.source = source;
                this.snapshot = source.ToFrozen<DependencyCollection<T>>();
                this.version = version;
            }

            public T this[int index] => this.snapshot[index];

            public int Count => this.snapshot.Count;

            public long Version => this.version;

            /// <summary>
            /// Compares where the two snapshots came from by reference to the live collection, not
            /// their contents; a snapshot of any other type never counts as coming from the same
            /// source.
            /// </summary>
            public bool IsFromSameSource(IListSnapshot<T> otherSnapshot)
            {
                if (otherSnapshot is not FrozenSnapshot otherFrozen)
                {
                    return false;
                }

                return ReferenceEquals(this.source, otherFrozen.source);
            }

            public IEnumerator<T> GetEnumerator() => this.snapshot.GetEnumerator();

            PpcCollections.IEnumerator PpcCollections.IEnumerable.GetEnumerator() => this.GetEnumerator();
        }
    }
}
