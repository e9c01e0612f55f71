/*
 * Wraps DirectWrite font map and system font objects in proxies that forward each member to the
 * wrapped object after checking that the proxy itself has not been disposed. The small factory
 * classes turn an IObjectRef into the matching proxy by a direct cast. The proxies keep no copies
 * of values, so each read goes to the wrapped object. The font map proxy with events also rewrites
 * the sender of CollectionChanged, so subscribers see the proxy instead of the wrapped object.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontMapInternalProxy
        : ObjectRefProxyWithEvents<IFontMapInternal>, IFontMapInternal
    {
        /// <summary>
        /// One static remover serves every instance; it takes the wrapper delegate off the wrapped
        /// object's CollectionChanged, and its cast fails if it is handed anything other than an
        /// EventHandler.
        /// </summary>
        private static readonly Action<IFontMapInternal, Delegate> removeCollectionChangedHandler =
            (innerRefT, handler) => innerRefT.CollectionChanged -= (EventHandler)handler;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontMapInternalProxy(IFontMapInternal objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checking the wrapped object at construction refuses to build a proxy around
            // something already disposed; later calls check the proxy's own state instead.
            objectRef.VerifyNotDisposed();
        }

        public event EventHandler? CollectionChanged
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                base.VerifyNotDisposed();

                // A null subscriber is ignored rather than forwarded.
                if (value is not null)
                {
                    // The wrapper replaces the sender with this proxy, so handlers never see the
                    // wrapped object; it is a new delegate for each subscription, not the
                    // caller's.
                    EventHandler handler = (s, e) => value(this, e);

                    // The caller's delegate, the wrapper and the remover go to the base class
                    // before subscribing; remove passes only the caller's delegate, so the wrapper
                    // has to be found through that record.
                    AddEventHandler(value, handler, removeCollectionChangedHandler);
                    InnerRef.CollectionChanged += handler;
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                base.VerifyNotDisposed();
                // Removal is handed to the base class with the same remover that add recorded.
                RemoveEventHandler(value, removeCollectionChangedHandler);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontProperties? TryGetFontProperties(string name)
        {
            // Each member below follows the same pattern: the proxy's disposed check first, then a
            // straight call on the wrapped object, whose own checks and exceptions pass through
            // unchanged.
            base.VerifyNotDisposed();
            return InnerRef.TryGetFontProperties(name);
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                // Count is read from the wrapped object each time, because the proxy keeps no
                // copy.
                return InnerRef.Count;
            }
        }

        public bool IsReadOnly
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.IsReadOnly;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(string item)
        {
            base.VerifyNotDisposed();
            // Adding, clearing and removing change the wrapped collection itself, so every holder
            // of the same object sees the change.
            InnerRef.Add(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            base.VerifyNotDisposed();
            InnerRef.Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(string item)
        {
            base.VerifyNotDisposed();
            return InnerRef.Contains(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyTo(string[] array, int arrayIndex)
        {
            base.VerifyNotDisposed();
            // Argument checks on array and arrayIndex are left to the wrapped object.
            InnerRef.CopyTo(array, arrayIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(string item)
        {
            base.VerifyNotDisposed();
            return InnerRef.Remove(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<string> GetEnumerator()
        {
            base.VerifyNotDisposed();
            // The enumerator comes straight from the wrapped object, so the disposed check happens
            // only here and is not repeated while enumerating.
            return InnerRef.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            base.VerifyNotDisposed();
            // The non-generic form casts to IEnumerable so that it reaches the wrapped object's
            // own implementation rather than calling back into this proxy.
            return ((IEnumerable)InnerRef).GetEnumerator();
        }

        /// <summary>
        /// Marked obsolete with error set, so a direct call to this member does not compile; the
        /// body only forwards.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            base.VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    internal sealed class IGdiFontMapProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // A direct cast, so an object that is not an IGdiFontMap throws InvalidCastException
            // instead of getting a proxy.
            return new IGdiFontMapProxy((IGdiFontMap)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Built on the plain proxy base rather than the events variant, and forwards no events.
    /// </summary>
    internal sealed class IGdiFontMapProxy
        : ObjectRefProxy<IGdiFontMap>, IGdiFontMap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGdiFontMapProxy(IGdiFontMap objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Same construction check as the font map proxy above.
            objectRef.VerifyNotDisposed();
        }

        public bool HideInactiveFonts
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                // A read-only flag taken from the wrapped map on each access.
                return InnerRef.HideInactiveFonts;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontProperties? TryGetFontProperties(string name)
        {
            base.VerifyNotDisposed();
            // Name lookup is delegated whole, so any null result comes from the wrapped map.
            return InnerRef.TryGetFontProperties(name);
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.Count;
            }
        }

        public bool IsReadOnly
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.IsReadOnly;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(string item)
        {
            base.VerifyNotDisposed();
            InnerRef.Add(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            base.VerifyNotDisposed();
            InnerRef.Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(string item)
        {
            base.VerifyNotDisposed();
            return InnerRef.Contains(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyTo(string[] array, int arrayIndex)
        {
            base.VerifyNotDisposed();
            InnerRef.CopyTo(array, arrayIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(string item)
        {
            base.VerifyNotDisposed();
            return InnerRef.Remove(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<string> GetEnumerator()
        {
            base.VerifyNotDisposed();
            return InnerRef.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            base.VerifyNotDisposed();
            return ((IEnumerable)InnerRef).GetEnumerator();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            base.VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    internal sealed class ISystemFontsProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Same cast-based creation, for ISystemFonts.
            return new ISystemFontsProxy((ISystemFonts)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Exposes five font settings, each read through from the wrapped object.
    /// </summary>
    internal sealed class ISystemFontsProxy
        : ObjectRefProxy<ISystemFonts>, ISystemFonts
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISystemFontsProxy(ISystemFonts objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public SizedFontProperties Caption
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                // Each property returns whatever the wrapped object reports at the time of the
                // call, so values can differ between reads if the wrapped object changes.
                return InnerRef.Caption;
            }
        }

        public SizedFontProperties Menu
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.Menu;
            }
        }

        public SizedFontProperties Message
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.Message;
            }
        }

        public SizedFontProperties SmallCaption
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.SmallCaption;
            }
        }

        public SizedFontProperties Status
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.Status;
            }
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            base.VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    internal sealed class ISystemFontsInternalProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Creates the internal variant, which adds Refresh to the same five properties.
            return new ISystemFontsInternalProxy((ISystemFontsInternal)objectRef, proxyOptions);
        }
    }

    internal sealed class ISystemFontsInternalProxy
        : ObjectRefProxy<ISystemFontsInternal>, ISystemFontsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISystemFontsInternalProxy(ISystemFontsInternal objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Refresh()
        {
            base.VerifyNotDisposed();
            // Refresh runs on the wrapped object; since the properties below read through on every
            // access, they show refreshed values without anything being reset here.
            InnerRef.Refresh();
        }
        
        public SizedFontProperties Caption
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.Caption;
            }
        }

        public SizedFontProperties Menu
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.Menu;
            }
        }

        public SizedFontProperties Message
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.Message;
            }
        }

        public SizedFontProperties SmallCaption
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.SmallCaption;
            }
        }

        public SizedFontProperties Status
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                base.VerifyNotDisposed();
                return InnerRef.Status;
            }
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            base.VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
