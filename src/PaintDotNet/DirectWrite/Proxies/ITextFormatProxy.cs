/*
 * Wraps an ITextFormat, the DirectWrite object that carries layout settings such as font,
 * alignment, wrapping, spacing and trimming. Every property accessor and method calls
 * VerifyNotDisposed on the proxy and then reads or writes the same member of InnerRef. The proxy
 * adds no caching or validation: a get returns the wrapped format's current value, and a set
 * passes the value through unchanged, leaving any range rules to the wrapped format. The
 * constructor differs in that it checks the wrapped format itself. ITextFormatProxyFactory builds
 * these proxies from an IObjectRef.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;

namespace PaintDotNet.DirectWrite.Proxies;

internal sealed class ITextFormatProxy : ObjectRefProxy<ITextFormat>, ITextFormat, IObjectRef, IDisposable, IIsDisposed, IInternalImpl
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITextFormatProxy(ITextFormat objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This runs after the base constructor, so InnerRef is already set. Checking objectRef
        // here tests the wrapped format, while the member calls below test the proxy.
        objectRef.VerifyNotDisposed();
    }

    public FlowDirection FlowDirection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The check always comes before InnerRef is touched, and every getter, setter and
            // method in this class keeps that same order.
            VerifyNotDisposed();
            return InnerRef.FlowDirection;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.FlowDirection = value;
        }
    }

    /// <summary>
    /// This property is get-only because ITextFormat declares no setter for it. The same holds for
    /// the font family, size, stretch, style, weight and locale, so none of these can be changed
    /// through this proxy.
    /// </summary>
    public IFontCollection FontCollection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The collection is returned as the wrapped format gives it, with no wrapping added by
            // this proxy.
            return InnerRef.FontCollection;
        }
    }

    public string FontFamilyName
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.FontFamilyName;
        }
    }

    public float FontSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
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
            return InnerRef.IncrementalTabStop;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // The value is forwarded without any check, so a zero or negative tab stop reaches the
            // wrapped format as is.
            InnerRef.IncrementalTabStop = value;
        }
    }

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
            // The whole LineSpacing value is handed over in one assignment and the proxy keeps no
            // copy, so a later get reads it back from the wrapped format.
            InnerRef.LineSpacing = value;
        }
    }

    public string LocaleName
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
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
            InnerRef.TextAlignment = value;
        }
    }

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
            // Trimming is treated the same way: it is stored only in the wrapped format and read
            // back from there.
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
            InnerRef.WordWrapping = value;
        }
    }

    /// <summary>
    /// Font fallback and the trimming sign are exposed as Get/Set method pairs rather than
    /// properties, but they follow the same check-then-forward pattern.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFontFallback GetFontFallback()
    {
        VerifyNotDisposed();
        return InnerRef.GetFontFallback();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IInlineObject GetTrimmingSign()
    {
        VerifyNotDisposed();
        return InnerRef.GetTrimmingSign();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFontFallback(IFontFallback fontFallback)
    {
        VerifyNotDisposed();
        // The fallback object is passed on exactly as given, null included; the proxy never
        // inspects it. SetTrimmingSign below does the same with its inline object.
        InnerRef.SetFontFallback(fontFallback);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTrimmingSign(IInlineObject trimmingSign)
    {
        VerifyNotDisposed();
        InnerRef.SetTrimmingSign(trimmingSign);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // The internal-only member is reached by casting InnerRef to IInternalImpl, so the wrapped
        // format must implement that interface, or the cast throws InvalidCastException.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
