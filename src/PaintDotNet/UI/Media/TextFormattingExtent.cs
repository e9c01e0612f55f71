/*
 * Pairs a text range with a formatting style and applies that style to the same range of a text
 * layout. The range defaults to the whole text. The style starts as null, and in that case
 * TryApply reports false instead of applying anything.
 */
using System.Windows;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media;

internal sealed class TextFormattingExtent
    : DependencyResource
{
    /// <summary>
    /// TextRange.All is the default, so an extent given no range formats the entire text.
    /// </summary>
    public static readonly DependencyProperty RangeProperty =
        DependencyProperty.Register(
            nameof(Range),
            typeof(TextRange),
            typeof(TextFormattingExtent),
            new PropertyMetadata(TextRange.All));

    /// <summary>
    /// The default is null. The Style getter would then fail its NotNull check, which is why
    /// TryApply reads the raw value instead.
    /// </summary>
    public static readonly DependencyProperty StyleProperty =
        DependencyProperty.Register(
            nameof(Style),
            typeof(TextFormattingStyle),
            typeof(TextFormattingExtent),
            new PropertyMetadata(null));

    public TextFormattingExtent()
    {
    }

    public TextFormattingExtent(TextRange range, TextFormattingStyle style)
    {
        this.Range = range;
        this.Style = style;
    }

    public TextFormattingExtent(int startPosition, int length, TextFormattingStyle style)
    {
        this.Range = new TextRange(startPosition, length);
        this.Style = style;
    }

    /// <summary>
    /// The style is built from the property and value given here. If the value does not match the
    /// property's expected type, the style is invalid and TryApply returns false.
    /// </summary>
    public TextFormattingExtent(TextRange range, TextFormattingProperty styleProperty, object? styleValue)
    {
        this.Range = range;
        this.Style = new TextFormattingStyle(styleProperty, styleValue);
    }

    public TextFormattingExtent(int startPosition, int length, TextFormattingProperty styleProperty, object? styleValue)
    {
        this.Range = new TextRange(startPosition, length);
        this.Style = new TextFormattingStyle(styleProperty, styleValue);
    }

    /// <summary>
    /// Checks the layout argument and the calling thread first. It then hands its own range to the
    /// style, whose result it returns.
    /// </summary>
    internal bool TryApply(IServiceProvider services, ITextLayout textLayout)
    {
        Validate.IsNotNull(textLayout, nameof(textLayout));
        this.VerifyAccess();

        // Using the raw GetValue result means an unset style gives false rather than a NotNull
        // failure.
        if (this.GetValue(StyleProperty) is not TextFormattingStyle style)
        {
            return false;
        }

        return style.TryApply(services, textLayout, this.Range);
    }

    public TextRange Range
    {
        get => (TextRange)this.GetValue(RangeProperty).NotNull();
        set => this.SetValue(RangeProperty, value);
    }

    public TextFormattingStyle Style
    {
        get => (TextFormattingStyle)this.GetValue(StyleProperty).NotNull();
        set => this.SetValue(StyleProperty, value.NotNull());
    }
}
