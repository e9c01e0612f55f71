/*
 * Holds one formatting property kind and a value, and applies that value to a range of a text
 * layout. Setting Property coerces ValueType, which maps each kind to the type its value must
 * have. A change to Value or ValueType then coerces IsValid, which checks the value against that
 * type. TryApply returns false without touching the layout while the style is invalid. Otherwise
 * it casts the value and calls the matching layout setter; a brush is first turned into a device
 * resource through a cache taken from the services.
 */
using System.Globalization;
using System.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;
using FontStretch = PaintDotNet.DirectWrite.FontStretch;
using FontStyle = PaintDotNet.DirectWrite.FontStyle;
using FontWeight = PaintDotNet.DirectWrite.FontWeight;

namespace PaintDotNet.UI.Media;

internal sealed class TextFormattingStyle
    : DependencyResource
{
    /// <summary>
    /// Registered read-only, so only this class can change it, and its value comes only from
    /// coercion. The default is false.
    /// </summary>
    private static readonly DependencyPropertyKey IsValidPropertyKey =
        DependencyProperty.RegisterReadOnly(
            nameof(IsValid),
            typeof(bool),
            typeof(TextFormattingStyle),
            new PropertyMetadata(
                false.GetBoxed(),
                propertyChangedCallback: null,
                coerceValueCallback: (dO, bV) => ((TextFormattingStyle)dO).CoerceIsValidProperty(bV)));

    public static readonly DependencyProperty IsValidProperty = IsValidPropertyKey.DependencyProperty;

    public static readonly DependencyProperty PropertyProperty =
        DependencyProperty.Register(
            nameof(Property),
            typeof(TextFormattingProperty),
            typeof(TextFormattingStyle),
            new PropertyMetadata(
                TextFormattingProperty.Invalid.GetBoxed(),
                propertyChangedCallback: (s, e) => ((TextFormattingStyle)s).PropertyPropertyChanged(e)));

    /// <summary>
    /// Typed as object so any value can be stored. Whether the value fits is judged by IsValid, not
    /// checked when it is set.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(
            nameof(Value),
            typeof(object),
            typeof(TextFormattingStyle),
            new PropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: (s, e) => ((TextFormattingStyle)s).ValuePropertyChanged(e)));

    /// <summary>
    /// The default is null. The coerce callback replaces it with the type expected for the current
    /// Property.
    /// </summary>
    private static readonly DependencyPropertyKey ValueTypePropertyKey =
        DependencyProperty.RegisterReadOnly(
            nameof(ValueType),
            typeof(Type),
            typeof(TextFormattingStyle),
            new PropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: (s, e) => ((TextFormattingStyle)s).ValueTypePropertyChanged(e),
                coerceValueCallback: (dO, bV) => ((TextFormattingStyle)dO).CoerceValueTypeProperty(bV)));

    public static readonly DependencyProperty ValueTypeProperty = ValueTypePropertyKey.DependencyProperty;

    public TextFormattingStyle()
    {
        // ValueType is coerced first because the IsValid coercion reads it. On a new instance
        // Property is Invalid, so ValueType becomes object and IsValid becomes false.
        this.CoerceValue(ValueTypeProperty);
        this.CoerceValue(IsValidProperty);
    }

    /// <summary>
    /// Each assignment triggers its own re-coercion, so after both IsValid reflects the final
    /// property and value pair.
    /// </summary>
    public TextFormattingStyle(TextFormattingProperty property, object? value)
        : this()
    {
        this.Property = property;
        this.Value = value;
    }

    protected override Freezable CreateInstanceCore() => new TextFormattingStyle();

    internal bool TryApply(IServiceProvider services, ITextLayout textLayout, TextRange textRange)
    {
        Validate.IsNotNull(textLayout, nameof(textLayout));
        this.VerifyAccess();

        if (!this.IsValid)
        {
            return false;
        }

        // The cache is resolved before the switch, so the service has to be available even for
        // kinds that never use it.
        var cache = services.GetRequiredService<IResourceCache>();

        var property = this.Property;
        // If IsValid passed, a null value is possible only for a reference ValueType, and it is
        // passed through to the layout as is.
        var value = this.Value!;

        switch (property)
        {
            case TextFormattingProperty.ForegroundBrush:
                {
                    var brush = (Brush)value;
                    // The brush is turned into a device brush through the cache, which reuses a
                    // cached resource when one exists.
                    var deviceBrush = cache.GetCachedOrCreateResource(brush);
                    textLayout.SetDrawingEffect(textRange, deviceBrush);
                    break;
                }

            case TextFormattingProperty.FontFamilyName:
                {
                    var fontFamilyName = (string)value;
                    textLayout.SetFontFamilyName(textRange, fontFamilyName);
                    break;
                }

            case TextFormattingProperty.FontSize:
                {
                    // The double is narrowed to float, the type the layout setter takes.
                    var fontValue = (double)value;
                    textLayout.SetFontSize(textRange, (float)fontValue);
                    break;
                }

            case TextFormattingProperty.FontStretch:
                {
                    var fontStretch = (FontStretch)value;
                    textLayout.SetFontStretch(textRange, fontStretch);
                    break;
                }

            case TextFormattingProperty.FontStyle:
                {
                    var fontStyle = (FontStyle)value;
                    textLayout.SetFontStyle(textRange, fontStyle);
                    break;
                }

            case TextFormattingProperty.FontWeight:
                {
                    var fontWeight = (FontWeight)value;
                    textLayout.SetFontWeight(textRange, fontWeight);
                    break;
                }

            case TextFormattingProperty.LocaleName:
                {
                    // A null, empty or whitespace locale falls back to the current UI culture. For
                    // example, " " becomes "en-US" under an English (US) UI.
                    var localeName = string.IsNullOrWhiteSpace((string)value)
                        ? CultureInfo.CurrentUICulture.Name
                        : (string)value;
                    textLayout.SetLocaleName(textRange, localeName);
                    break;
                }

            case TextFormattingProperty.HasStrikethrough:
                {
                    var hasStrikethrough = (bool)value;
                    textLayout.SetStrikethrough(textRange, hasStrikethrough);
                    break;
                }

            case TextFormattingProperty.HasUnderline:
                {
                    var hasUnderline = (bool)value;
                    textLayout.SetUnderline(textRange, hasUnderline);
                    break;
                }

            case TextFormattingProperty.IsPairKerningEnabled:
                {
                    var isPairKerningEnabled = (bool)value;
                    textLayout.SetPairKerning(textRange, isPairKerningEnabled);
                    break;
                }

            // A Custom style needs a Freezable value but applies nothing to the layout, and
            // TryApply still returns true.
            case TextFormattingProperty.Custom:
                break;

            default:
                // Invalid never reaches this switch, so only a Property value outside the listed
                // kinds that still passed IsValid ends up here.
                throw new InternalErrorException();
        }

        return true;
    }

    public bool IsValid => (bool)this.GetValue(IsValidProperty).NotNull();

    /// <summary>
    /// An Invalid kind is never valid. A non-null value must have a runtime type assignable to
    /// ValueType, and null is accepted only when ValueType is a reference type. For example,
    /// FontSize with a boxed int 12 is invalid because int is not assignable to double, while 12.0
    /// is valid. HasUnderline with null is invalid because bool is a value type.
    /// </summary>
    private object CoerceIsValidProperty(object? baseValue)
    {
        bool newIsValid =
            this.Property switch
            {
                TextFormattingProperty.Invalid => false,
                _ => this.Value is { } v
                    ? this.ValueType.IsAssignableFrom(v.GetType())
                    : !this.ValueType.IsValueType,
            };

        return newIsValid.GetBoxed();
    }

    public TextFormattingProperty Property
    {
        get => (TextFormattingProperty)this.GetValue(PropertyProperty).NotNull();
        set => this.SetValue(PropertyProperty, value.GetBoxed());
    }

    /// <summary>
    /// Re-coerces ValueType. If the type actually changes, its change callback then re-coerces
    /// IsValid.
    /// </summary>
    private void PropertyPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        this.CoerceValue(ValueTypeProperty);
    }

    public object? Value
    {
        get => this.GetValue(ValueProperty);
        set => this.SetValue(ValueProperty, value);
    }

    /// <summary>
    /// Any new value is checked again against the current ValueType.
    /// </summary>
    private void ValuePropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        this.CoerceValue(IsValidProperty);
    }

    public Type ValueType => (Type)this.GetValue(ValueTypeProperty).NotNull();

    private void ValueTypePropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        this.CoerceValue(IsValidProperty);
    }

    /// <summary>
    /// Maps each kind to the type its value must have. Invalid and any unlisted value map to
    /// object, and Custom requires a Freezable.
    /// </summary>
    private object CoerceValueTypeProperty(object? baseValue)
    {
        return this.Property switch
        {
            TextFormattingProperty.FontFamilyName => typeof(string),
            TextFormattingProperty.FontSize => typeof(double),
            TextFormattingProperty.FontStretch => typeof(FontStretch),
            TextFormattingProperty.FontStyle => typeof(FontStyle),
            TextFormattingProperty.FontWeight => typeof(FontWeight),
            TextFormattingProperty.ForegroundBrush => typeof(Brush),
            TextFormattingProperty.LocaleName => typeof(string),
            TextFormattingProperty.HasStrikethrough or TextFormattingProperty.HasUnderline or TextFormattingProperty.IsPairKerningEnabled => typeof(bool),
            TextFormattingProperty.Custom => typeof(Freezable),
            _ => typeof(object)
        };
    }
}
