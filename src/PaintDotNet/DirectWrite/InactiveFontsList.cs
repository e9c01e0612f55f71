/*
 * Exposes the current user's inactive font names, read from a registry multi-string value, as a
 * read-only string collection that signals changes. Queries build a cached set on first use.
 * Registry watchers on the machine and user Font Management keys clear that cache and raise
 * CollectionChanged when the keys change. The watchers are hooked only while CollectionChanged has
 * at least one subscriber. Members that touch the cache or the subscriber list are marked
 * Synchronized, so they all serialize on the instance lock.
 */
using Microsoft.Win32;
using PaintDotNet.Collections;
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite
{
    internal sealed class InactiveFontsList
        : Disposable,
        ICollection<string>,
        IEnumerable<string>
    {
        private const string fontManagementKeyName = @"Software\Microsoft\Windows NT\CurrentVersion\Font Management";
        private const string inactiveFontsValueName = "Inactive Fonts";

        /// <summary>
        /// Null until the first query and again after each watcher notification; EnsureListIsCached
        /// rebuilds it from the registry on demand.
        /// </summary>
        private HashSet<string>? inactiveFontsCache;

        private RegistryKeyWatcher? hklmWatcher;
        private RegistryKeyWatcher? hkcuWatcher;
        /// <summary>
        /// Assigned last in the constructor's try block, so it stays null if creating either
        /// watcher throws; the event accessors check it before hooking any watcher.
        /// </summary>
        private readonly EventHandler onWatcherChanged;
        private EventHandler? changed;

        public InactiveFontsList()
        {
            try
            {
                this.hklmWatcher = new RegistryKeyWatcher(RegistryHive.LocalMachine, fontManagementKeyName, RegistryNotifyFilter.LastSet);
                // The user key watcher adds WatchSubTree to its filter, while the machine key
                // watcher uses LastSet alone.
                this.hkcuWatcher = new RegistryKeyWatcher(RegistryHive.CurrentUser, fontManagementKeyName, RegistryNotifyFilter.LastSet | RegistryNotifyFilter.WatchSubTree);
                this.onWatcherChanged = OnWatcherChanged;
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }

                // Non-critical failures are swallowed: both watchers are freed and left null, so
                // the list still answers queries from the registry but never raises
                // CollectionChanged.
                DisposableUtil.Free(ref this.hklmWatcher);
                DisposableUtil.Free(ref this.hkcuWatcher);
            }
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.hklmWatcher, disposing);
            DisposableUtil.Free(ref this.hkcuWatcher, disposing);

            base.Dispose(disposing);
        }

        public event EventHandler? CollectionChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Only subscribing checks disposal; removing a handler after Dispose still works.
                VerifyNotDisposed();

                var oldCollectionChanged = this.changed;
                this.changed += value;

                // The first subscriber, detected by a null delegate before adding, hooks the
                // shared handler onto each valid watcher; later subscribers only join the delegate
                // chain.
                if (oldCollectionChanged is null && this.onWatcherChanged is not null)
                {
                    if (this.hklmWatcher is not null && this.hklmWatcher.IsValid)
                    {
                        this.hklmWatcher.Changed += this.onWatcherChanged;
                    }

                    if (this.hkcuWatcher is not null && this.hkcuWatcher.IsValid)
                    {
                        this.hkcuWatcher.Changed += this.onWatcherChanged;
                    }
                }
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.changed -= value;

                // When the last subscriber leaves, the handler is unhooked from the watchers so
                // their notifications stop reaching this list.
                if (this.changed is null && this.onWatcherChanged is not null)
                {
                    if (this.hklmWatcher is not null && this.hklmWatcher.IsValid)
                    {
                        this.hklmWatcher.Changed -= this.onWatcherChanged;
                    }

                    if (this.hkcuWatcher is not null && this.hkcuWatcher.IsValid)
                    {
                        this.hkcuWatcher.Changed -= this.onWatcherChanged;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void RaiseChanged()
        {
            // Runs under the instance lock, so handlers are called while it is held.
            this.changed.Raise(this);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void OnWatcherChanged(object? sender, EventArgs e)
        {
            // A notification that arrives after Dispose is ignored. Otherwise the cache is dropped
            // before raising, so a handler that queries the list reads the registry again.
            if (!this.IsDisposed)
            {
                ResetCachedList();
                RaiseChanged();
            }
        }

        /// <summary>
        /// Reads only the current user's Font Management key; a missing key or a missing value
        /// yields an empty array.
        /// </summary>
        private static string[] GetInactiveFontList()
        {
            try
            {
                using var hkcu = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                if (hkcu is not null)
                {
                    using var fontManagementKey = hkcu.OpenSubKey(fontManagementKeyName);
                    if (fontManagementKey is not null)
                    {
                        // The value is cast to string[]; a value of another registry type throws
                        // InvalidCastException, which goes to the catch below.
                        return (string[]?)fontManagementKey.GetValue(inactiveFontsValueName) ?? [];
                    }
                    else
                    {
                        return [];
                    }
                }
                else
                {
                    return [];
                }
            }
            catch (Exception ex)
            {
                // Critical exceptions propagate; any other failure yields an empty list.
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }

                return [];
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void EnsureListIsCached()
        {
            if (this.inactiveFontsCache is null)
            {
                var fontNames = GetInactiveFontList();
                // The set uses DirectWriteFactory.FontNameComparer, so Contains follows that
                // comparer, and names that are duplicates under it count once in Count.
                this.inactiveFontsCache = new(fontNames, DirectWriteFactory.FontNameComparer);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void ResetCachedList()
        {
            this.inactiveFontsCache = null;
        }

        /// <summary>
        /// The collection is read-only: mutators throw NotSupportedException and IsReadOnly reports
        /// true.
        /// </summary>
        void ICollection<string>.Add(string item) => throw new NotSupportedException();
        void ICollection<string>.Clear() => throw new NotSupportedException();
        bool ICollection<string>.Remove(string item) => throw new NotSupportedException();

        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool Contains(string item)
        {
            // Each query rebuilds the cache if the first call or a notification left it null; this
            // happens under the same lock that ResetCachedList takes.
            EnsureListIsCached();
            return this.inactiveFontsCache!.Contains(item);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void CopyTo(string[] array, int arrayIndex)
        {
            EnsureListIsCached();
            this.inactiveFontsCache!.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                EnsureListIsCached();
                return this.inactiveFontsCache!.Count;
            }
        }

        bool ICollection<string>.IsReadOnly => true;

        [MethodImpl(MethodImplOptions.Synchronized)]
        public IEnumerator<string> GetEnumerator()
        {
            EnsureListIsCached();
            // Enumerates the result of ToPooledArrayList over the set rather than the set itself,
            // and the lock is released once the enumerator is returned.
            return this.inactiveFontsCache!.ToPooledArrayList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
