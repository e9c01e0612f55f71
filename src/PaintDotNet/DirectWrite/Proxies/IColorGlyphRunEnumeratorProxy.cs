/*
 * Wraps a color glyph run enumerator in a proxy that checks its own disposed state before each
 * member call and then forwards the call to the wrapped enumerator (InnerRef). The factory class
 * builds the proxy from an IObjectRef. The constructor also checks that the wrapped enumerator is
 * not already disposed.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IColorGlyphRunEnumeratorProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IColorGlyphRunEnumeratorProxy((IColorGlyphRunEnumerator)objectRef, proxyOptions);
    }

    internal sealed class IColorGlyphRunEnumeratorProxy
        : ObjectRefProxy<IColorGlyphRunEnumerator>, IColorGlyphRunEnumerator, IInternalImpl
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorGlyphRunEnumeratorProxy(IColorGlyphRunEnumerator objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Fails construction at once if the wrapped enumerator is already disposed, rather
            // than on the first MoveNext or Current.
            objectRef.VerifyNotDisposed();
        }

        public ColorGlyphRun Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Current;
            }
        }

        object IEnumerator.Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Uses the wrapped object's own non-generic Current instead of going through this
                // proxy's typed Current, so both Current paths reach the inner implementation
                // directly.
                return ((IEnumerator)InnerRef).Current;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MoveNext()
        {
            VerifyNotDisposed();
            return InnerRef.MoveNext();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Reset()
        {
            VerifyNotDisposed();
            InnerRef.Reset();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
