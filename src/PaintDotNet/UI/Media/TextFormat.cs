/*
 * Holds font and paragraph settings for text as dependency properties with defaults, and turns
 * them into a DirectWrite text format on request. CreateTextFormat reads every setting at call
 * time. It first creates the native format from family, weight, style, stretch, size and locale,
 * then sets the paragraph options on it: wrapping, alignment, trimming and glyph orientation.
 * Later property changes do not reach a format that has already been created. CreateInstanceCore
 * and Clone support freezable copying, and CopyValues lets derived types copy all fourteen
 * settings from one instance to another.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;
using FontStretch = PaintDotNet.DirectWrite.FontStretch;
using FontStyle = PaintDotNet.DirectWrite.FontStyle;
using FontWeight = PaintDotNet.DirectWrite.FontWeight;
using TextAlignment = PaintDotNet.DirectWrite.TextAlignment;

namespace PaintDotNet.UI.Media;

internal class TextFormat
    : DependencyResource
{
    /// <summary>
    /// The coerce callback turns a null base value into an empty string. The registered default
    /// itself is null, and CreateTextFormat separately maps a null name to an empty string.
    /// </summary>
    public static readonly DependencyProperty FontFamilyNameProperty =
        DependencyProperty.Register(
            nameof(FontFamilyName),
            typeof(string),
            typeof(TextFormat),
            new PropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: null,
                coerceValueCallback: (dO, bV) => CoerceFontFamilyNameProperty(bV)));

    /// <summary>
    /// The default size is zero. CreateTextFormat narrows this double to a float em size.
    /// </summary>
    public static readonly DependencyProperty FontSizeProperty =
        DependencyProperty.Register(
            nameof(FontSize),
            typeof(double),
            typeof(TextFormat),
            new PropertyMetadata(0.0d.GetBoxed()));

    public static readonly DependencyProperty FontStretchProperty =
        DependencyProperty.Register(
            nameof(FontStretch),
            typeof(FontStretch),
            typeof(TextFormat),
            new PropertyMetadata(FontStretch.Normal.GetBoxed()));

    public static readonly DependencyProperty FontStyleProperty =
        DependencyProperty.Register(
            nameof(FontStyle),
            typeof(FontStyle),
            typeof(TextFormat),
            new PropertyMetadata(FontStyle.Normal));

    public static readonly DependencyProperty FontWeightProperty =
        DependencyProperty.Register(
            nameof(FontWeight),
            typeof(FontWeight),
            typeof(TextFormat),
            new PropertyMetadata(FontWeight.Normal.GetBoxed()));

    public static readonly DependencyProperty LastLineWrappingProperty =
        DependencyProperty.Register(
            nameof(LastLineWrapping),
            typeof(bool),
            typeof(TextFormat),
            new PropertyMetadata(true.GetBoxed()));

    /// <summary>
    /// A null locale means CreateTextFormat uses the current UI culture's name when it builds the
    /// format.
    /// </summary>
    public static readonly DependencyProperty LocaleNameProperty =
        DependencyProperty.Register(
            nameof(LocaleName),
            typeof(string),
            typeof(TextFormat),
            new PropertyMetadata(null));

    public static readonly DependencyProperty OpticalAlignmentProperty =
        DependencyProperty.Register(
            nameof(OpticalAlignment),
            typeof(OpticalAlignment),
            typeof(TextFormat),
            new PropertyMetadata(OpticalAlignment.None.GetBoxed()));

    public static readonly DependencyProperty ParagraphAlignmentProperty = 
        DependencyProperty.Register(
            nameof(ParagraphAlignment),
            typeof(ParagraphAlignment),
            typeof(TextFormat),
            new PropertyMetadata(ParagraphAlignment.Near.GetBoxed()));

    public static readonly DependencyProperty TextAlignmentProperty = 
        DependencyProperty.Register(
            nameof(TextAlignment),
            typeof(DirectWrite.TextAlignment),
            typeof(TextFormat),
            new PropertyMetadata(DirectWrite.TextAlignment.Leading.GetBoxed()));

    /// <summary>
    /// While the granularity is None, CreateTextFormat sets no trimming parameters and never looks
    /// at TrimmingStyle.
    /// </summary>
    public static readonly DependencyProperty TrimmingGranularityProperty = 
        DependencyProperty.Register(
            nameof(TrimmingGranularity),
            typeof(TrimmingGranularity),
            typeof(TextFormat),
            new PropertyMetadata(DirectWrite.TrimmingGranularity.None.GetBoxed()));

    /// <summary>
    /// Clip means trimming without a sign and Ellipsis adds an ellipsis sign. Any other value
    /// throws, but only when trimming is active.
    /// </summary>
    public static readonly DependencyProperty TrimmingStyleProperty = 
        DependencyProperty.Register(
            nameof(TrimmingStyle),
            typeof(TextTrimmingStyle),
            typeof(TextFormat),
            new PropertyMetadata(TextTrimmingStyle.Clip.GetBoxed()));

    public static readonly DependencyProperty VerticalGlyphOrientationProperty = 
        DependencyProperty.Register(
            nameof(VerticalGlyphOrientation),
            typeof(VerticalGlyphOrientation),
            typeof(TextFormat),
            new PropertyMetadata(VerticalGlyphOrientation.Default.GetBoxed()));

    public static readonly DependencyProperty WordWrappingProperty = 
        DependencyProperty.Register(
            nameof(WordWrapping),
            typeof(WordWrapping),
            typeof(TextFormat),
            new PropertyMetadata(DirectWrite.WordWrapping.Wrap.GetBoxed()));

    public TextFormat()
    {
    }

    /// <summary>
    /// Sets only the five font settings. Locale, alignment, wrapping and trimming keep their
    /// registered defaults.
    /// </summary>
    public TextFormat(
        string fontFamilyName,
        FontWeight fontWeight,
        FontStyle fontStyle,
        FontStretch fontStretch,
        double fontSize)
    {
        this.FontFamilyName = fontFamilyName;
        this.FontWeight = fontWeight;
        this.FontStyle = fontStyle;
        this.FontStretch = fontStretch;
        this.FontSize = fontSize;
    }

    /// <summary>
    /// Chains to the font constructor first, then adds the locale. Passing a null locale has the
    /// same effect as not giving one.
    /// </summary>
    public TextFormat(
        string fontFamilyName,
        FontWeight fontWeight,
        FontStyle fontStyle,
        FontStretch fontStretch,
        double fontSize,
        string localeName)
        : this(fontFamilyName, fontWeight, fontStyle, fontStretch, fontSize)
    {
        this.LocaleName = localeName;
    }

    /// <summary>
    /// A derived type that does not override this is created through its parameterless
    /// constructor.
    /// </summary>
    protected override Freezable CreateInstanceCore() =>
        GetType() == typeof(TextFormat)
            ? new TextFormat()
            : (Freezable)System.Activator.CreateInstance(GetType(), nonPublic: true)!;

    /// <summary>
    /// The copy comes from base.Clone, which creates the new instance through CreateInstanceCore,
    /// so a derived type gets an instance of its own type back.
    /// </summary>
    public new TextFormat Clone() => (TextFormat)base.Clone();

    public string FontFamilyName
    {
        get => (string)GetValue(FontFamilyNameProperty);
        set => SetValue(FontFamilyNameProperty, value.NotNull());
    }

    /// <summary>
    /// Only null is replaced. An empty or whitespace name passes through unchanged.
    /// </summary>
    private static object CoerceFontFamilyNameProperty(object? baseValue) => baseValue ?? "";

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty).NotNull();
        set => SetValue(FontSizeProperty, value.GetBoxed());
    }

    public FontStretch FontStretch
    {
        get => (FontStretch)GetValue(FontStretchProperty).NotNull();
        set => SetValue(FontStretchProperty, value.GetBoxed());
    }

    public FontStyle FontStyle
    {
        get => (FontStyle)GetValue(FontStyleProperty).NotNull();
        set => SetValue(FontStyleProperty, value.GetBoxed());
    }

    public FontWeight FontWeight
    {
        get => (FontWeight)GetValue(FontWeightProperty).NotNull();
        set => SetValue(FontWeightProperty, value.GetBoxed());
    }

    public bool LastLineWrapping
    {
        get => (bool)GetValue(LastLineWrappingProperty).NotNull();
        set => SetValue(LastLineWrappingProperty, value.GetBoxed());
    }

    public string? LocaleName
    {
        // Unlike the other getters, this one does not apply NotNull, because null is a meaningful
        // value that selects the UI culture.
        get => (string?)GetValue(LocaleNameProperty);
        set => SetValue(LocaleNameProperty, value);
    }

    public OpticalAlignment OpticalAlignment
    {
        get => (OpticalAlignment)GetValue(OpticalAlignmentProperty).NotNull();
        set => SetValue(OpticalAlignmentProperty, value.GetBoxed());
    }

    public ParagraphAlignment ParagraphAlignment
    {
        get => (ParagraphAlignment)GetValue(ParagraphAlignmentProperty).NotNull();
        set => SetValue(ParagraphAlignmentProperty, value.GetBoxed());
    }

    public DirectWrite.TextAlignment TextAlignment
    {
        get => (DirectWrite.TextAlignment)GetValue(TextAlignmentProperty).NotNull();
        set => SetValue(TextAlignmentProperty, value.GetBoxed());
    }

    public TrimmingGranularity TrimmingGranularity
    {
        get => (TrimmingGranularity)GetValue(TrimmingGranularityProperty).NotNull();
        set => SetValue(TrimmingGranularityProperty, value.GetBoxed());
    }

    public TextTrimmingStyle TrimmingStyle
    {
        get => (TextTrimmingStyle)GetValue(TrimmingStyleProperty).NotNull();
        set => SetValue(TrimmingStyleProperty, value.GetBoxed());
    }

    public VerticalGlyphOrientation VerticalGlyphOrientation
    {
        get => (VerticalGlyphOrientation)GetValue(VerticalGlyphOrientationProperty).NotNull();
        set => SetValue(VerticalGlyphOrientationProperty, value.GetBoxed());
    }

    public WordWrapping WordWrapping
    {
        get => (WordWrapping)GetValue(WordWrappingProperty).NotNull();
        set => SetValue(WordWrappingProperty, value.GetBoxed());
    }

    /// <summary>
    /// Builds a new native format on each call from the property values as they are at that moment.
    /// The native calls run in a fixed order: the format must exist before its paragraph options
    /// can be set, and before an ellipsis sign can be made from it.
    /// </summary>
    protected ITextFormat CreateTextFormat(IServiceProvider services)
    {
        var directWrite = DirectWriteFactory.Instance;
        // A null family name becomes an empty string before it reaches DirectWrite.
        var ncFamilyName = this.FontFamilyName ?? "";
        var ncFontWeight = this.FontWeight;
        var ncFontStyle = this.FontStyle;
        var ncFontStretch = this.FontStretch;
        // Converting the double to float keeps ordinary sizes such as 12.5 exactly. A value beyond
        // float's range becomes infinity.
        var ncEmSize = (float)this.FontSize;
        // Only null falls back to the culture. For example, under an English (US) UI a null locale
        // becomes "en-US", while an empty string is passed on as it is.
        var ncLocaleName = this.LocaleName ?? CultureInfo.CurrentUICulture.Name;

        // A null font collection makes DirectWrite look the family up in the system font
        // collection.
        var textFormat = directWrite.CreateTextFormat(
            ncFamilyName,
            fontCollection: null,
            ncFontWeight,
            ncFontStyle,
            ncFontStretch,
            ncEmSize,
            ncLocaleName);

        var lastLineWrapping = this.LastLineWrapping;
        textFormat.LastLineWrapping = lastLineWrapping;

        var opticalAlignment = this.OpticalAlignment;
        textFormat.OpticalAlignment = opticalAlignment;

        var paragraphAlignment = this.ParagraphAlignment;
        textFormat.ParagraphAlignment = paragraphAlignment;

        var textAlignment = this.TextAlignment;
        textFormat.TextAlignment = textAlignment;

        var trimmingGranularity = this.TrimmingGranularity;
        var trimmingStyle = this.TrimmingStyle;
        // Trimming is configured only for a granularity other than None. With None, even an
        // undefined TrimmingStyle value does not throw.
        if (trimmingGranularity != DirectWrite.TrimmingGranularity.None)
        {
            IInlineObject? trimmingSign;
            switch (trimmingStyle)
            {
                case TextTrimmingStyle.Clip:
                    trimmingSign = null;
                    break;

                case TextTrimmingStyle.Ellipsis:
                    // The ellipsis sign is built from the new format, so it takes that format's
                    // font settings.
                    trimmingSign = directWrite.CreateEllipsisTrimmingSign(textFormat);
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(trimmingStyle, "this.TrimmingStyle");
            }

            // A zero delimiter with a zero count means no delimiter character is used, so trimming
            // follows the granularity alone.
            var trimmingDelimiter = 0u;
            var trimmingDelimiterCount = 0;
            textFormat.Trimming = new TrimmingParameters(
                trimmingGranularity,
                trimmingDelimiter,
                trimmingDelimiterCount);
            // For Clip the sign is null, so the format trims without drawing any sign.
            textFormat.SetTrimmingSign(trimmingSign);

            // Releases and clears the local reference once the sign has been handed to the format.
            DisposableUtil.Free(ref trimmingSign);
        }

        var verticalGlyphOrientation = this.VerticalGlyphOrientation;
        textFormat.VerticalGlyphOrientation = verticalGlyphOrientation;

        var wordWrapping = this.WordWrapping;
        textFormat.WordWrapping = wordWrapping;

        return textFormat;
    }

    /// <summary>
    /// Reads every value from src through its getter and writes it to dst through its setter, so
    /// dst gets the effective values of src as its own local values.
    /// </summary>
    protected static void CopyValues(TextFormat dst, TextFormat src)
    {
        // Both arguments are checked together before anything is written, so a null argument
        // leaves dst unchanged.
        Validate.Begin()
            .IsNotNull(dst, nameof(dst))
            .IsNotNull(src, nameof(src))
            .Check();

        dst.FontFamilyName = src.FontFamilyName;
        dst.FontSize = src.FontSize;
        dst.FontStretch = src.FontStretch;
        dst.FontStyle = src.FontStyle;
        dst.FontWeight = src.FontWeight;
        dst.LastLineWrapping = src.LastLineWrapping;
        dst.LocaleName = src.LocaleName;
        dst.OpticalAlignment = src.OpticalAlignment;
        dst.ParagraphAlignment = src.ParagraphAlignment;
        dst.TextAlignment = src.TextAlignment;
        dst.TrimmingGranularity = src.TrimmingGranularity;
        dst.TrimmingStyle = src.TrimmingStyle;
        dst.VerticalGlyphOrientation = src.VerticalGlyphOrientation;
        dst.WordWrapping = src.WordWrapping;
    }
}
