/*
 * Wraps an IFont so that each property and method checks this proxy's disposal before forwarding
 * to InnerRef. Names, family, metrics, simulations, stretch, style, weight and the symbol flag are
 * read from the wrapped font on every access, and nothing is stored in the proxy. Objects it
 * returns, such as string lists, the family and new font faces, come straight from the wrapped
 * font without being wrapped again.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies;

/// <summary>
/// Forwards every member of the wrapped font, after checking that this proxy is not disposed.
/// </summary>
internal sealed class IFontProxy
    : ObjectRefProxy<IFont>, IFont
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFontProxy(IFont objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped font, so no proxy can be created over a font that was already
        // disposed.
        objectRef.VerifyNotDisposed();
    }

    public ILocalizedStrings FaceNames
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The face names come from the wrapped font unchanged; the proxy adds no wrapper of
            // its own.
            return this.InnerRef.FaceNames;
        }
    }

    public IFontFamily FontFamily
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.FontFamily;
        }
    }

    public FontMetrics Metrics
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Read from the wrapped font on every access; the proxy keeps no copy of the metrics.
            return this.InnerRef.Metrics;
        }
    }

    public FontSimulations Simulations
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.Simulations;
        }
    }

    public FontStretch Stretch
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.Stretch;
        }
    }

    public FontStyle Style
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.Style;
        }
    }

    public FontWeight Weight
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.Weight;
        }
    }

    public bool IsSymbolFont
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.IsSymbolFont;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool HasCharacter(uint ucs4Value)
    {
        VerifyNotDisposed();
        // ucs4Value is a full code point, not a UTF-16 unit, so a character outside the BMP is
        // passed as one value rather than as a surrogate pair.
        return this.InnerRef.HasCharacter(ucs4Value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ILocalizedStrings? TryGetInformationalStrings(InformationalStringID informationalStringID)
    {
        VerifyNotDisposed();
        // May return null, which the proxy passes through unchanged to the caller.
        return this.InnerRef.TryGetInformationalStrings(informationalStringID);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFontFace CreateFontFace()
    {
        VerifyNotDisposed();
        // Each call forwards to the wrapped font, so the proxy shares no face between callers.
        return this.InnerRef.CreateFontFace();
    }
}
