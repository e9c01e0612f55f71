/*
 * Wraps an ITextLayout so that every member, including the ITextFormat members it inherits, checks
 * this proxy's disposal and then forwards to InnerRef. Whole-layout settings appear as properties,
 * some read-only and some with setters. Per-range formatting comes in Get and Set pairs: a getter
 * takes a text position and reports through textRange the range its answer covers, and a setter
 * takes a range and a value. The proxy holds no copy of text, settings or metrics, so every read
 * reaches the wrapped layout. Objects it returns or receives, such as collections, fallbacks,
 * inline objects and typography, pass through without being wrapped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectWrite.Proxies;

/// <summary>
/// Forwards every ITextLayout member, and the ITextFormat members it derives, to the wrapped
/// object. Each getter, setter and method first calls VerifyNotDisposed, so any use after the proxy
/// is disposed throws before the wrapped object is touched.
/// </summary>
internal sealed class ITextLayoutProxy
    : ObjectRefProxy<ITextLayout>, ITextLayout, IInternalImpl
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITextLayoutProxy(ITextLayout objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped layout rather than the proxy, so a proxy is never built over a layout
        // that is already disposed; later calls check only the proxy.
        objectRef.VerifyNotDisposed();
    }

    public FlowDirection FlowDirection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The getter and setter each check disposal on their own, so a read followed by a
            // write can throw at the write if the proxy is disposed in between.
            return InnerRef.FlowDirection;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.FlowDirection = value;
        }
    }

    public IFontCollection FontCollection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Returns the wrapped object's collection as is; the proxy does not wrap it or check
            // whether it was disposed.
            return InnerRef.FontCollection;
        }
    }

    public string FontFamilyName
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // This single value is separate from GetFontFamilyName, which takes a text position
            // and also reports the range its answer covers.
            return InnerRef.FontFamilyName;
        }
    }

    public float FontSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Read-only here; per-range sizes are changed through SetFontSize.
            return InnerRef.FontSize;
        }
    }

    public FontStretch FontStretch
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.FontStretch;
        }
    }

    public FontStyle FontStyle
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.FontStyle;
        }
    }

    public FontWeight FontWeight
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.FontWeight;
        }
    }

    public float IncrementalTabStop
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Read live from the wrapped layout, so a value set earlier through this proxy is what
            // comes back.
            return InnerRef.IncrementalTabStop;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.IncrementalTabStop = value;
        }
    }

    /// <summary>
    /// The setter forwards the value directly; no check or clamping is done here, so any invalid
    /// value is left to the wrapped object to handle.
    /// </summary>
    public bool LastLineWrapping
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.LastLineWrapping;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.LastLineWrapping = value;
        }
    }

    /// <summary>
    /// A get followed by a set sends the whole LineSpacing value back; changing one field therefore
    /// needs a read, change and write.
    /// </summary>
    public LineSpacing LineSpacing
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.LineSpacing;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.LineSpacing = value;
        }
    }

    public string LocaleName
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Read-only here; locales are changed per range through SetLocaleName.
            return InnerRef.LocaleName;
        }
    }

    public OpticalAlignment OpticalAlignment
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.OpticalAlignment;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // Setters pass the value on unchecked; any validation happens in the wrapped layout.
            InnerRef.OpticalAlignment = value;
        }
    }

    public ParagraphAlignment ParagraphAlignment
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ParagraphAlignment;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // As with the other setters, the enum value is forwarded as given and is not
            // range-checked by the proxy.
            InnerRef.ParagraphAlignment = value;
        }
    }

    public ReadingDirection ReadingDirection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ReadingDirection;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // Every access checks disposal first, so reading a property on a disposed proxy throws
            // instead of returning a stale value.
            InnerRef.ReadingDirection = value;
        }
    }

    public TextAlignment TextAlignment
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.TextAlignment;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // The value is forwarded unchanged to the wrapped layout.
            InnerRef.TextAlignment = value;
        }
    }

    /// <summary>
    /// As with LineSpacing, the whole TrimmingParameters value is replaced on set.
    /// </summary>
    public TrimmingParameters Trimming
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Trimming;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.Trimming = value;
        }
    }

    public VerticalGlyphOrientation VerticalGlyphOrientation
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.VerticalGlyphOrientation;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // Forwarded unchanged; the proxy does not relate this to ReadingDirection or
            // FlowDirection.
            InnerRef.VerticalGlyphOrientation = value;
        }
    }

    public WordWrapping WordWrapping
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.WordWrapping;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // Forwarded unchanged; any effect on line breaking is worked out by the wrapped
            // layout.
            InnerRef.WordWrapping = value;
        }
    }

    /// <summary>
    /// Fallback and trimming sign are reached through methods rather than properties, each in a
    /// get/set pair; the objects returned or passed in are forwarded without being wrapped.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFontFallback GetFontFallback()
    {
        VerifyNotDisposed();
        // The fallback object is returned as the wrapped layout holds it, not wrapped in a proxy.
        return InnerRef.GetFontFallback();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IInlineObject GetTrimmingSign()
    {
        VerifyNotDisposed();
        // The inline object comes back from the wrapped layout without a proxy around it.
        return InnerRef.GetTrimmingSign();
    }

    /// <summary>
    /// A null argument is passed on unchanged; what it means is decided by the wrapped object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFontFallback(IFontFallback fontFallback)
    {
        VerifyNotDisposed();
        InnerRef.SetFontFallback(fontFallback);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTrimmingSign(IInlineObject trimmingSign)
    {
        VerifyNotDisposed();
        // trimmingSign is passed on unchanged; no check is made on it here.
        InnerRef.SetTrimmingSign(trimmingSign);
    }

    /// <summary>
    /// Obsolete as an error for the same reason as in the other proxies: it is an interface marker
    /// only, not for callers.
    /// </summary>
    public bool HasText
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Read from the wrapped layout each time; the proxy keeps no copy of the text or of
            // this flag.
            return this.InnerRef.HasText;
        }
    }

    public string Text
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Returned straight from the wrapped layout, with no copy kept by the proxy.
            return this.InnerRef.Text;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeText(string text)
    {
        VerifyNotDisposed();
        // The string goes straight to the wrapped layout; Text and HasText then report whatever
        // that layout stores.
        this.InnerRef.InitializeText(text);
    }

    public float MinWidth
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Read-only here and recomputed by the wrapped layout; the proxy caches nothing.
            return this.InnerRef.MinWidth;
        }
    }

    public float MaxHeight
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.MaxHeight;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // Forwarded without a check, so negative or zero heights reach the wrapped layout as
            // given.
            this.InnerRef.MaxHeight = value;
        }
    }

    public float MaxWidth
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return this.InnerRef.MaxWidth;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // Forwarded without a check, the same as MaxHeight.
            this.InnerRef.MaxWidth = value;
        }
    }

    public TextMetrics Metrics
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Read live on every access, so reads on either side of a change to MaxWidth or the
            // text reach the wrapped layout afresh.
            return this.InnerRef.Metrics;
        }
    }

    public OverhangMetrics OverhangMetrics
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Read live from the wrapped layout, the same as Metrics.
            return this.InnerRef.OverhangMetrics;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<ClusterMetrics> GetClusterMetrics()
    {
        VerifyNotDisposed();
        // The list is whatever the wrapped layout builds; the proxy neither copies nor wraps it.
        return this.InnerRef.GetClusterMetrics();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<LineMetrics> GetLineMetrics()
    {
        VerifyNotDisposed();
        // Returned as the wrapped layout provides it, with no copying by the proxy.
        return this.InnerRef.GetLineMetrics();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HitTestPointResult HitTestPoint(Point2Float point)
    {
        VerifyNotDisposed();
        // point is forwarded unchanged in the coordinates the caller supplies.
        return this.InnerRef.HitTestPoint(point);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HitTestTextPositionResult HitTestTextPosition(int textPosition, bool isTrailingHit)
    {
        VerifyNotDisposed();
        // The position is not bounds-checked here, and isTrailingHit goes with it unchanged.
        return this.InnerRef.HitTestTextPosition(textPosition, isTrailingHit);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<HitTestMetrics> HitTestTextRange(TextRange textRange, Point2Float originPoint)
    {
        VerifyNotDisposed();
        // textRange and originPoint are forwarded as given; the returned list comes straight from
        // the wrapped layout.
        return this.InnerRef.HitTestTextRange(textRange, originPoint);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Draw(object? clientDrawingContext, ITextRenderer renderer, Point2Float origin)
    {
        VerifyNotDisposed();
        // clientDrawingContext may be null and passes through as an object; the renderer is
        // neither wrapped nor checked by the proxy.
        this.InnerRef.Draw(clientDrawingContext, renderer, origin);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InvalidateLayout()
    {
        VerifyNotDisposed();
        // Forwarded as is; any recalculation it triggers happens inside the wrapped layout.
        this.InnerRef.InvalidateLayout();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public CharacterSpacing GetCharacterSpacing(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // If the disposal check throws, textRange is never assigned and the caller sees only the
        // exception.
        return this.InnerRef.GetCharacterSpacing(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCharacterSpacing(TextRange textRange, CharacterSpacing characterSpacing)
    {
        VerifyNotDisposed();
        // textRange is neither validated nor clipped here; the whole range and the spacing are
        // forwarded together.
        this.InnerRef.SetCharacterSpacing(textRange, characterSpacing);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef? GetDrawingEffect(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // A null result is passed through as returned; textRange is filled only by the wrapped
        // call.
        return this.InnerRef.GetDrawingEffect(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetDrawingEffect(TextRange textRange, IObjectRef? drawingEffect)
    {
        VerifyNotDisposed();
        // drawingEffect may be null and is forwarded unchanged along with the range.
        this.InnerRef.SetDrawingEffect(textRange, drawingEffect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFontCollection GetFontCollection(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // The collection returned is the wrapped layout's object, not a proxy, and textRange comes
        // from the same call.
        return this.InnerRef.GetFontCollection(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFontCollection(TextRange textRange, IFontCollection? fontCollection)
    {
        VerifyNotDisposed();
        // A null fontCollection is forwarded as is; what null means is decided by the wrapped
        // layout.
        this.InnerRef.SetFontCollection(textRange, fontCollection);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string GetFontFamilyName(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // Reports the name at currentPosition, with textRange set by the wrapped call to the range
        // that shares it.
        return this.InnerRef.GetFontFamilyName(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFontFamilyName(TextRange textRange, string fontFamilyName)
    {
        VerifyNotDisposed();
        // The name and range are forwarded unchanged; the name is not checked against any font
        // collection here.
        this.InnerRef.SetFontFamilyName(textRange, fontFamilyName);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public float GetFontSize(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // Same pattern as the other per-range getters: the value and its covering range come from
        // one wrapped call.
        return this.InnerRef.GetFontSize(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFontSize(TextRange textRange, float fontSize)
    {
        VerifyNotDisposed();
        // fontSize is not range-checked here; a zero or negative size reaches the wrapped layout
        // as given.
        this.InnerRef.SetFontSize(textRange, fontSize);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FontStretch GetFontStretch(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // The stretch and its range are returned exactly as the wrapped layout reports them.
        return this.InnerRef.GetFontStretch(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFontStretch(TextRange textRange, FontStretch fontStretch)
    {
        VerifyNotDisposed();
        // Forwarded unchanged for the given range.
        this.InnerRef.SetFontStretch(textRange, fontStretch);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FontStyle GetFontStyle(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // The style and textRange are both produced by the wrapped call.
        return this.InnerRef.GetFontStyle(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFontStyle(TextRange textRange, FontStyle fontStyle)
    {
        VerifyNotDisposed();
        // Forwarded unchanged for the given range.
        this.InnerRef.SetFontStyle(textRange, fontStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FontWeight GetFontWeight(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // The weight and its covering range come from a single wrapped call.
        return this.InnerRef.GetFontWeight(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFontWeight(TextRange textRange, FontWeight fontWeight)
    {
        VerifyNotDisposed();
        // Forwarded unchanged; the proxy does not check that the weight is a defined enum value.
        this.InnerRef.SetFontWeight(textRange, fontWeight);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IInlineObject? GetInlineObject(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // May return null; the object, when present, is the wrapped layout's own and not a proxy.
        return this.InnerRef.GetInlineObject(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInlineObject(TextRange textRange, IInlineObject? inlineObject)
    {
        VerifyNotDisposed();
        // A null inlineObject is forwarded unchanged with the range.
        this.InnerRef.SetInlineObject(textRange, inlineObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public string GetLocaleName(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // Reports the locale at currentPosition together with its covering range.
        return this.InnerRef.GetLocaleName(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetLocaleName(TextRange textRange, string? localeName)
    {
        VerifyNotDisposed();
        // localeName may be null and is forwarded as is.
        this.InnerRef.SetLocaleName(textRange, localeName);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool GetPairKerning(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // The flag and the range it covers both come from the wrapped call.
        return this.InnerRef.GetPairKerning(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPairKerning(TextRange textRange, bool isPairKerningEnabled)
    {
        VerifyNotDisposed();
        // Forwarded unchanged for the given range.
        this.InnerRef.SetPairKerning(textRange, isPairKerningEnabled);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool GetStrikethrough(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // Same get pattern: the flag and textRange come from the wrapped call, or textRange is
        // left unassigned if the disposal check throws.
        return this.InnerRef.GetStrikethrough(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetStrikethrough(TextRange textRange, bool hasStrikethrough)
    {
        VerifyNotDisposed();
        // Forwarded unchanged for the given range.
        this.InnerRef.SetStrikethrough(textRange, hasStrikethrough);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITypography? GetTypography(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // May return null; a returned typography object is passed back without being wrapped.
        return this.InnerRef.GetTypography(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTypography(TextRange textRange, ITypography? typography)
    {
        VerifyNotDisposed();
        // A null typography is forwarded unchanged with the range.
        this.InnerRef.SetTypography(textRange, typography);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool GetUnderline(int currentPosition, out TextRange textRange)
    {
        VerifyNotDisposed();
        // The flag and its covering range come from the wrapped call.
        return this.InnerRef.GetUnderline(currentPosition, out textRange);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetUnderline(TextRange textRange, bool hasUnderline)
    {
        VerifyNotDisposed();
        // Forwarded unchanged for the given range, like the other per-range setters.
        this.InnerRef.SetUnderline(textRange, hasUnderline);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // Checks disposal and then forwards through a cast to IInternalImpl, matching the other
        // proxies.
        VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
