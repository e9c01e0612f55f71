/*
 * Wraps an IGdiFontMap reference in a proxy and provides a factory that builds the proxy from an
 * untyped object reference. The proxy forwards collection members, font lookups and
 * HideInactiveFonts straight to the inner map. CollectionChanged handlers are wrapped so that the
 * proxy appears as sender, and each wrapper is recorded with the base class against the caller's
 * handler. On removal, the wrapper is unhooked from the inner map's internal event through a
 * shared static remover delegate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class GdiFontMapProxyFactory
        : ComponentModel.ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ComponentModel.ObjectRefProxy CreateProxy(ComponentModel.IObjectRef objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if the reference is not an IGdiFontMap, so this
            // factory suits only such references.
            return new GdiFontMapProxy((IGdiFontMap)objectRef, proxyOptions);
        }
    }

    internal class GdiFontMapProxy : ComponentModel.ObjectRefProxyWithEvents<IGdiFontMap>, IGdiFontMap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GdiFontMapProxy(PaintDotNet.DirectWrite.IGdiFontMap objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Read-only here, and the value comes from the inner map on every read.
        /// </summary>
        public bool HideInactiveFonts
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.HideInactiveFonts;
        }

        public event EventHandler CollectionChanged
        {
            add
            {
                // The wrapper re-raises inner events with this proxy as sender.
                EventHandler eventHandler = new EventHandler((s, e) => value(this, e));
                // The original handler is the key that remove later passes to RemoveEventHandler.
                // The wrapper is what gets hooked to the inner event.
                AddEventHandler(value, eventHandler, removeCollectionChangedHandler);
                ((PaintDotNet.DirectWrite.IFontMapInternal)InnerRef).CollectionChanged += eventHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                RemoveEventHandler(value, removeCollectionChangedHandler);
            }
        }

        /// <summary>
        /// A single static delegate is reused for every subscription. It casts the stored Delegate
        /// back to EventHandler, the type of the wrapper created in add.
        /// </summary>
        private static readonly Action<IGdiFontMap, Delegate> removeCollectionChangedHandler = removeCollectionChangedHandlerImpl;

        private static void removeCollectionChangedHandlerImpl(IGdiFontMap innerRefT, Delegate handler)
        {
            ((PaintDotNet.DirectWrite.IFontMapInternal)innerRefT).CollectionChanged -= (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontProperties TryGetFontProperties(string name)
        {
            return InnerRef.TryGetFontProperties(name);
        }

        #region ICollection
        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Count;
        }

        public bool IsReadOnly
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.IsReadOnly;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(string item)
        {
            InnerRef.Add(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            InnerRef.Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(string item)
        {
            return InnerRef.Contains(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyTo(string[] array, int arrayIndex)
        {
            InnerRef.CopyTo(array, arrayIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(string item)
        {
            return InnerRef.Remove(item);
        }
        #endregion

        #region IEnumerable
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<string> GetEnumerator()
        {
            return InnerRef.GetEnumerator();
        }
        #endregion

        #region IEnumerable
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)InnerRef).GetEnumerator();
        }
        #endregion
    }
}
