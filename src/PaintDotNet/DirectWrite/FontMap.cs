/*
 * Keeps a read-only, lock-guarded collection of font names, each mapped to FontProperties that are
 * built only when first requested. A derived class supplies the names in OnInitialize by calling
 * SetFontNames, and builds each entry in CreateFontProperties. Each public read takes the Sync
 * lock and calls EnsureInitialized first, so the list is filled on first use.
 * UninitializeFontNameList empties it so the next read fills it again. CollectionChanged is raised
 * whenever SetFontNames changes the set of names.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;

namespace PaintDotNet.DirectWrite;

internal abstract partial class FontMap
    : RefTrackedObject, IFontMapInternal
{
    private IDirectWriteFactory dwFactory;
    private bool isInitialized;
    /// <summary>
    /// Maps each known name to its properties; a null value means the name is listed but its
    /// properties have not been created yet.
    /// </summary>
    private Dictionary<string, FontProperties?> fontPropertiesCache;

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref dwFactory, disposing);

        base.Dispose(disposing);
    }

    protected IDirectWriteFactory DirectWriteFactory
    {
        get
        {
            return dwFactory;
        }
    }

    public event EventHandler? CollectionChanged;

    protected void OnCollectionChanged()
    {
        using var scope = Systrace.BeginEvent();
        CollectionChanged.Raise(this);
    }

    private void EnsureInitialized()
    {
        lock (Sync)
        {
            // The flag is set only after Initialize returns, so if OnInitialize throws, the map
            // stays uninitialized and the next read tries again. Taking Sync again here is fine
            // because Monitor locks are reentrant and callers already hold it.
            if (!isInitialized)
            {
                Initialize();
                isInitialized = true;
            }
        }
    }

    protected void Initialize()
    {
        using var scope = Systrace.BeginEvent();
        OnInitialize();
    }

    protected void UninitializeFontNameList()
    {
        using var scope = Systrace.BeginEvent();

        lock (Sync)
        {
            // Emptying the cache also drops every created FontProperties, so on the next
            // initialization SetFontNames treats every name as new and raises CollectionChanged.
            isInitialized = false;
            fontPropertiesCache.Clear();
        }
    }

    public FontProperties? TryGetFontProperties(string name)
    {
        lock (Sync)
        {
            EnsureInitialized();

            // A name that is not in the list gives null rather than an exception; the
            // FontMapExtensions.GetFontProperties overloads turn that into NoFontException.
            if (!fontPropertiesCache.TryGetValue(name, out var value))
            {
                return null;
            }

            if (value is null)
            {
                // Created once and stored; if CreateFontProperties throws, the entry stays null
                // and a later call retries.
                value = CreateFontProperties(name);
                fontPropertiesCache[name] = value;
            }

            return value;
        }
    }

    protected abstract void OnInitialize();

    protected void SetFontNames(IEnumerable<string> newFontNames)
    {
        using var scope = Systrace.BeginEvent();

        var collectionChanged = false;

        lock (Sync)
        {
            // Both differences are copied to arrays before the dictionary is changed, because
            // editing it while enumerating its Keys would throw. Except also removes repeats
            // within newFontNames.
            var itemsToAdd = newFontNames
                .Except(fontPropertiesCache.Keys, PaintDotNet.DirectWrite.DirectWriteFactory.FontNameComparer)
                .ToArray();

            var itemsToRemove = fontPropertiesCache.Keys
                .Except(newFontNames, PaintDotNet.DirectWrite.DirectWriteFactory.FontNameComparer)
                .ToArray();

            // Names that were already present keep their cached properties; only new names start
            // as null.
            foreach (var item in itemsToAdd)
            {
                collectionChanged = true;
                fontPropertiesCache.Add(item, null);
            }

            foreach (var item in itemsToRemove)
            {
                collectionChanged = true;
                fontPropertiesCache.Remove(item);
            }
        }

        // Raised after this method's own lock is released, but when reached from EnsureInitialized
        // the caller's lock on Sync is still held, so handlers run inside it.
        if (collectionChanged)
        {
            OnCollectionChanged();
        }
    }

    protected abstract FontProperties CreateFontProperties(string name);

    #region ICollection
    /// <summary>
    /// Callers cannot edit the collection; only SetFontNames changes it.
    /// </summary>
    void ICollection<string>.Add(string item)
    {
        throw new NotSupportedException();
    }

    void ICollection<string>.Clear()
    {
        throw new NotSupportedException();
    }

    public bool Contains(string item)
    {
        lock (Sync)
        {
            EnsureInitialized();

            return fontPropertiesCache.ContainsKey(item);
        }
    }

    public void CopyTo(string[] array, int arrayIndex)
    {
        lock (Sync)
        {
            EnsureInitialized();

            fontPropertiesCache.Keys.CopyTo(array, arrayIndex);
        }
    }

    public int Count
    {
        get
        {
            lock (Sync)
            {
                EnsureInitialized();

                return fontPropertiesCache.Count;
            }
        }
    }

    bool ICollection<string>.IsReadOnly
    {
        get
        {
            return true;
        }
    }

    bool ICollection<string>.Remove(string item)
    {
        throw new NotSupportedException();
    }
    #endregion

    #region IEnumerable<T>

    /// <summary>
    /// Returns an enumerator that is a snapshot of the current state of this enumerable object.
    /// </summary>
    /// <remarks>
    /// This implements IEnumerable&lt;T&gt;.GetEnumerator(). Will never be null.
    /// </remarks>
    public IEnumerator<string> GetEnumerator()
    {
        lock (Sync)
        {
            EnsureInitialized();

            // Copying the keys into a list lets callers enumerate without holding Sync and without
            // being affected by later changes.
            return fontPropertiesCache.Keys.ToList().GetEnumerator();
        }
    }
    #endregion

    #region IEnumerable Members

    /// <summary>
    /// Returns a snapshot of the current state of this enumerable object.
    /// </summary>
    /// <remarks>
    /// Will never be null.
    /// </remarks>
    IEnumerator IEnumerable.GetEnumerator()
    {
        lock (Sync)
        {
            EnsureInitialized();

            return fontPropertiesCache.Keys.ToArray().GetEnumerator();
        }
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }

    #endregion
}
