/*
 * Holds the font and layout settings for text as dependency properties, each with a registered
 * default, and turns them into a DirectWrite text format on demand. The constructors set the font
 * fields, and every other property keeps its default until it is assigned. CreateTextFormat reads
 * all eleven properties, substitutes fallbacks for a null family name or locale, and applies
 * trimming only when a granularity is chosen. CreateInstanceCore and Clone supply typed copies of
 * the object, and CopyValues transfers every property from one instance to another.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;
using System;
using System.Globalization;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal class TextFormat
        : DependencyResource
    {
        public TextFormat()
        {
            // Empty
        }

        /// <summary>
        /// Locale is not set here and stays null, so CreateTextFormat later uses the culture that
        /// is current when it runs, not when this object was built.
        /// </summary>
        public TextFormat(string fontFamilyName, FontWeight fontWeight, FontStyle fontStyle, FontStretch fontStretch, double fontSize)
        {
            FontFamilyName = fontFamilyName;
            FontWeight = fontWeight;
            FontStyle = fontStyle;
            FontStretch = fontStretch;
            FontSize = fontSize;
        }

        public TextFormat(string fontFamilyName, FontWeight fontWeight, FontStyle fontStyle, FontStretch fontStretch, double fontSize, CultureInfo locale)
            : this (fontFamilyName, fontWeight, fontStyle, fontStretch, fontSize)
        {
            Locale = locale;
        }

        /// <summary>
        /// Only an exact TextFormat is built directly here. Derived types are created through
        /// their own parameterless constructor instead.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            // The exact-type check lets a plain TextFormat be built directly, without going
            // through reflection.
            if (this.GetType() == typeof(TextFormat))
            {
                return new TextFormat();
            }

            // Any derived type needs a public parameterless constructor, or
            // Activator.CreateInstance throws.
            return (Freezable)Activator.CreateInstance(this.GetType());
        }

        /// <summary>
        /// Hides the base Clone to return the typed result; the cast relies on the base clone
        /// producing a TextFormat or a derived type.
        /// </summary>
        public new TextFormat Clone()
        {
            return (TextFormat)base.Clone();
        }

		/// <summary>
		/// The default is null, which CreateTextFormat replaces with an empty family name.
		/// </summary>
		public static readonly DependencyProperty FontFamilyNameProperty =
            DependencyProperty.Register(
                "FontFamilyName",
                typeof(string),
                typeof(TextFormat),
                new PropertyMetadata(
				    null));

		public string FontFamilyName
		{
		    get
		    {
		        return (string)GetValue(FontFamilyNameProperty);
		    }

		    set
		    {
		        SetValue(FontFamilyNameProperty, value);
		    }
		}
        /// <summary>
        /// The default size of 0.0 passes through unchanged, so a format created without setting a
        /// size has a zero em size.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register(
                "FontSize",
                typeof(double),
                typeof(TextFormat),
                new PropertyMetadata(
				    DoubleUtil.GetBoxed(0.0)));

		public double FontSize
		{
		    get
		    {
		        return (double)GetValue(FontSizeProperty);
		    }

		    set
		    {
		        SetValue(FontSizeProperty, DoubleUtil.GetBoxed(value));
		    }
		}
        public static readonly DependencyProperty FontStretchProperty =
            DependencyProperty.Register(
                "FontStretch",
                typeof(FontStretch),
                typeof(TextFormat),
                new PropertyMetadata(
				    EnumUtil.GetBoxed(FontStretch.Normal)));

		public FontStretch FontStretch
		{
		    get
		    {
		        return (FontStretch)GetValue(FontStretchProperty);
		    }

		    set
		    {
		        SetValue(FontStretchProperty, EnumUtil.GetBoxed(value));
		    }
		}
        public static readonly DependencyProperty FontStyleProperty =
            DependencyProperty.Register(
                "FontStyle",
                typeof(FontStyle),
                typeof(TextFormat),
                new PropertyMetadata(
				    FontStyle.Normal));

		public FontStyle FontStyle
		{
		    get
		    {
		        return (FontStyle)GetValue(FontStyleProperty);
		    }

		    set
		    {
		        SetValue(FontStyleProperty, value);
		    }
		}
        public static readonly DependencyProperty FontWeightProperty =
            DependencyProperty.Register(
                "FontWeight",
                typeof(FontWeight),
                typeof(TextFormat),
                new PropertyMetadata(
				    EnumUtil.GetBoxed(FontWeight.Regular)));

		public FontWeight FontWeight
		{
		    get
		    {
		        return (FontWeight)GetValue(FontWeightProperty);
		    }

		    set
		    {
		        SetValue(FontWeightProperty, EnumUtil.GetBoxed(value));
		    }
		}
        /// <summary>
        /// A null locale is resolved to CultureInfo.CurrentCulture only at the moment a format is
        /// created.
        /// </summary>
        public static readonly DependencyProperty LocaleProperty =
            DependencyProperty.Register(
                "Locale",
                typeof(CultureInfo),
                typeof(TextFormat),
                new PropertyMetadata(
				    null));

		public CultureInfo Locale
		{
		    get
		    {
		        return (CultureInfo)GetValue(LocaleProperty);
		    }

		    set
		    {
		        SetValue(LocaleProperty, value);
		    }
		}
        public static readonly DependencyProperty ParagraphAlignmentProperty =
            DependencyProperty.Register(
                "ParagraphAlignment",
                typeof(ParagraphAlignment),
                typeof(TextFormat),
                new PropertyMetadata(
				    EnumUtil.GetBoxed(ParagraphAlignment.Near)));

		public ParagraphAlignment ParagraphAlignment
		{
		    get
		    {
		        return (ParagraphAlignment)GetValue(ParagraphAlignmentProperty);
		    }

		    set
		    {
		        SetValue(ParagraphAlignmentProperty, EnumUtil.GetBoxed(value));
		    }
		}
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register(
                "TextAlignment",
                typeof(TextAlignment),
                typeof(TextFormat),
                new PropertyMetadata(
				    EnumUtil.GetBoxed(TextAlignment.Leading)));

		public TextAlignment TextAlignment
		{
		    get
		    {
		        return (TextAlignment)GetValue(TextAlignmentProperty);
		    }

		    set
		    {
		        SetValue(TextAlignmentProperty, EnumUtil.GetBoxed(value));
		    }
		}
        /// <summary>
        /// With the default of None, CreateTextFormat skips trimming entirely and ignores
        /// TrimmingStyle.
        /// </summary>
        public static readonly DependencyProperty TrimmingGranularityProperty =
            DependencyProperty.Register(
                "TrimmingGranularity",
                typeof(TrimmingGranularity),
                typeof(TextFormat),
                new PropertyMetadata(
				    EnumUtil.GetBoxed(TrimmingGranularity.None)));

		public TrimmingGranularity TrimmingGranularity
		{
		    get
		    {
		        return (TrimmingGranularity)GetValue(TrimmingGranularityProperty);
		    }

		    set
		    {
		        SetValue(TrimmingGranularityProperty, EnumUtil.GetBoxed(value));
		    }
		}
        public static readonly DependencyProperty TrimmingStyleProperty =
            DependencyProperty.Register(
                "TrimmingStyle",
                typeof(TextTrimmingStyle),
                typeof(TextFormat),
                new PropertyMetadata(
				    EnumUtil.GetBoxed(TextTrimmingStyle.Clip)));

		public TextTrimmingStyle TrimmingStyle
		{
		    get
		    {
		        return (TextTrimmingStyle)GetValue(TrimmingStyleProperty);
		    }

		    set
		    {
		        SetValue(TrimmingStyleProperty, EnumUtil.GetBoxed(value));
		    }
		}
        public static readonly DependencyProperty WordWrappingProperty =
            DependencyProperty.Register(
                "WordWrapping",
                typeof(WordWrapping),
                typeof(TextFormat),
                new PropertyMetadata(
				    EnumUtil.GetBoxed(WordWrapping.Wrap)));

		public WordWrapping WordWrapping
		{
		    get
		    {
		        return (WordWrapping)GetValue(WordWrappingProperty);
		    }

		    set
		    {
		        SetValue(WordWrappingProperty, EnumUtil.GetBoxed(value));
		    }
		}
		/// <summary>
		/// Builds a new DirectWrite format from the current property values on each call, so later
		/// property changes do not affect formats that were already returned.
		/// </summary>
		protected ITextFormat CreateTextFormat(IServiceProvider services)
        {
            IDirectWriteFactory directWriteFactory= DirectWriteFactory0.Instance;

            // FontSize is narrowed to float here; for example 12.0 becomes 12f, while a value
            // beyond float range becomes infinity.
            var textFormat = directWriteFactory.CreateTextFormat(
                this.FontFamilyName ?? string.Empty,
                null,
                this.FontWeight,
                this.FontStyle,
                this.FontStretch,
                (float)this.FontSize,
                this.Locale ?? CultureInfo.CurrentCulture);

            // Alignment is set after creation because the factory call takes only the font
            // settings.
            textFormat.ParagraphAlignment = this.ParagraphAlignment;
            textFormat.TextAlignment = this.TextAlignment;

            var granularity = this.TrimmingGranularity;
            var style = this.TrimmingStyle;

            // Trimming is set only when a granularity is chosen; with None, even an invalid
            // TrimmingStyle value causes no exception.
            if (granularity != TrimmingGranularity.None)
            {
                IInlineObject unmanagedTrimmingSign;
                switch (style)
                {
                    case TextTrimmingStyle.Clip:
                        unmanagedTrimmingSign = null;
                        break;

                    case TextTrimmingStyle.Ellipsis:
                        // The ellipsis sign is built from the format created above, so this step
                        // has to follow the factory call.
                        unmanagedTrimmingSign = directWriteFactory.CreateEllipsisTrimmingSign(textFormat);
                        break;

                    default:
                        // Any style other than Clip or Ellipsis throws before the trimming
                        // settings are changed.
                        throw ExceptionUtil.InvalidEnumArgumentException(style, "this.TrimmingStyle");
                }

                textFormat.Trimming = new TrimmingParameters(granularity, 0, 0);
                // For Clip, a null sign is passed, so overflowing text is trimmed with no visible
                // marker.
                textFormat.SetTrimmingSign(unmanagedTrimmingSign);
                // The local reference to the sign is released right after it has been handed to
                // the format.
                DisposableUtil.Free(ref unmanagedTrimmingSign);
            }

            textFormat.WordWrapping = this.WordWrapping;
            return textFormat;
        }
		/// <summary>
		/// Both arguments are checked before any assignment, so a null argument throws and leaves
		/// dst unchanged.
		/// </summary>
		protected static void CopyValues(TextFormat dst, TextFormat src)
        {
            Validate.Begin()
                .IsNotNull(dst, nameof(dst))
                .IsNotNull(src, nameof(src))
                .Check();
			#pragma warning disable format
			// Each registered property is copied in turn; a newly added property must also be
			// listed here or it will be dropped. Locale is copied as a reference.
			dst.FontFamilyName = src.FontFamilyName;
			dst.FontSize = src.FontSize;
			dst.FontStretch = src.FontStretch;
			dst.FontStyle = src.FontStyle;
			dst.FontWeight = src.FontWeight;
			dst.Locale = src.Locale;
			dst.ParagraphAlignment = src.ParagraphAlignment;
			dst.TextAlignment = src.TextAlignment;
			dst.TrimmingGranularity = src.TrimmingGranularity;
			dst.TrimmingStyle = src.TrimmingStyle;
			dst.WordWrapping = src.WordWrapping;
			#pragma warning restore format
        }
    }
}
