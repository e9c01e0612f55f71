/*
 * Wraps an IFontFamily so that every member checks that this proxy is not disposed and then calls
 * InnerRef. The getters for names, collection and count, and the font lookups, pass results back
 * as the wrapped family returns them. Nothing is cached, so each call reaches the wrapped object.
 * Construction fails if the wrapped family was already disposed.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies;

/// <summary>
/// Implements IFontFamily, and the IFontList it derives from, by forwarding each member to
/// InnerRef, after first checking that this proxy has not been disposed.
/// </summary>
internal sealed class IFontFamilyProxy
    : ObjectRefProxy<IFontFamily>, IFontFamily
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFontFamilyProxy(IFontFamily objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped family at construction; later calls check only this proxy, not
        // whether the wrapped family has since been disposed.
        objectRef.VerifyNotDisposed();
    }

    public ILocalizedStrings FamilyNames
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The strings object is passed through as the wrapped family returned it, with no
            // proxy added around it.
            return this.InnerRef.FamilyNames;
        }
    }

    public IFontCollection FontCollection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.FontCollection;
        }
    }

    public int FontCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.FontCount;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFont GetFont(int index)
    {
        VerifyNotDisposed();
        // index is not range-checked by the proxy; bounds against FontCount are left to the
        // wrapped family.
        return this.InnerRef.GetFont(index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFont GetFirstMatchingFont(FontWeight weight, FontStretch stretch, FontStyle style)
    {
        VerifyNotDisposed();
        // The weight, stretch and style are forwarded unchanged, and the match is chosen entirely
        // by the wrapped family.
        return this.InnerRef.GetFirstMatchingFont(weight, stretch, style);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFontList GetMatchingFonts(FontWeight weight, FontStretch stretch, FontStyle style)
    {
        VerifyNotDisposed();
        // Returns the wrapped family's font list as is; that list is not wrapped in a proxy.
        return this.InnerRef.GetMatchingFonts(weight, stretch, style);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // Checks disposal and then forwards through a cast to IInternalImpl, as the other members
        // do.
        VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
