/*
 * Wraps an IFontMap reference and forwards every member to the inner object. Collection members
 * pass straight through. CollectionChanged subscriptions are wrapped so that the proxy, not the
 * inner object, appears as sender. The base class records each wrapper against the caller's
 * handler, so that removing the handler can later unsubscribe the matching wrapper from the inner
 * map.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal class FontMapProxy : ComponentModel.ObjectRefProxyWithEvents<IFontMap>, IFontMap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontMapProxy(PaintDotNet.DirectWrite.IFontMap objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Held in a static field so that one delegate instance serves every subscription. It
        /// unhooks a stored wrapper from the inner map's internal event.
        /// </summary>
        private static readonly Action<IFontMap, Delegate> removeCollectionChangedHandler = removeCollectionChangedHandlerImpl;

        private static void removeCollectionChangedHandlerImpl(IFontMap innerRefT, Delegate handler)
        {
            ((IFontMapInternal)innerRefT).CollectionChanged -= (EventHandler)handler;
        }

        public event EventHandler CollectionChanged
        {
            add
            {
                // Rewrites the sender to this proxy, so subscribers never see the inner object.
                EventHandler eventHandler = new EventHandler((s, e) => value(this, e));
                // Registers the wrapper under the caller's handler before hooking the inner event.
                // The caller's handler is the only thing remove receives later.
                AddEventHandler(value, eventHandler, removeCollectionChangedHandler);
                ((IFontMapInternal)InnerRef).CollectionChanged += eventHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                // The remover receives a Delegate and casts it to EventHandler, which matches the
                // type of the wrapper registered in add.
                RemoveEventHandler(value, removeCollectionChangedHandler);
            }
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
        /// <summary>
        /// This is the explicit non-generic implementation. The cast selects the inner object's
        /// non-generic enumerator rather than the generic one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)InnerRef).GetEnumerator();
        }
        #endregion
    }
}
