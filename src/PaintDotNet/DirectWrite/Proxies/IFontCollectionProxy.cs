/*
 * Wraps an IFontCollection so that each member checks this proxy's own disposal before forwarding
 * to InnerRef. Results such as families and fonts come back from the wrapped collection without
 * being wrapped again. The only state is the inner reference and options held by the
 * ObjectRefProxy base.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies;

/// <summary>
/// Implements IFontCollection by forwarding each member to InnerRef, after first checking that this
/// proxy has not been disposed.
/// </summary>
internal sealed class IFontCollectionProxy
    : ObjectRefProxy<IFontCollection>, IFontCollection
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFontCollectionProxy(IFontCollection objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped collection rather than the proxy, so a proxy is never built over a
        // collection that has already been disposed.
        objectRef.VerifyNotDisposed();
    }

    public int FontFamilyCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.FontFamilyCount;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int IndexOfFamilyName(string familyName)
    {
        VerifyNotDisposed();
        // familyName goes through unchanged; how a missing name is reported is decided by the
        // wrapped collection.
        return this.InnerRef.IndexOfFamilyName(familyName);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFontFamily GetFontFamily(int index)
    {
        VerifyNotDisposed();
        // The index is not range-checked here, and the returned family is the wrapped collection's
        // own object, not a proxy.
        return this.InnerRef.GetFontFamily(index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFont GetFontFromFontFace(IFontFace fontFace)
    {
        VerifyNotDisposed();
        return this.InnerRef.GetFontFromFontFace(fontFace);
    }
}
