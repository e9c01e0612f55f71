/*
 * Pairs a text range with a formatting style, the range defaulting to the whole text and the style
 * to null. The constructors build the range from a start and length, or the style from a single
 * property and value, as needed. TryApply hands both values to the style, which applies itself to
 * a text layout.
 */
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal sealed class TextFormattingExtent
        : DependencyResource
    {
        public TextFormattingExtent()
        {
            // Empty
        }

        public TextFormattingExtent(TextRange range, TextFormattingStyle style)
        {
            Range = range;
            Style = style;
        }

        public TextFormattingExtent(int startPosition, int length, TextFormattingStyle style)
        {
            Range = new TextRange(startPosition, length);
            Style = style;
        }

        public TextFormattingExtent(TextRange range, TextFormattingProperty styleProperty, object styleValue)
        {
            Range = range;
            Style = new TextFormattingStyle(styleProperty, styleValue);
        }

        public TextFormattingExtent(int startPosition, int length, TextFormattingProperty styleProperty, object styleValue)
        {
            Range = new TextRange(startPosition, length);
            Style = new TextFormattingStyle(styleProperty, styleValue);
        }
        /// <summary>
        /// A null layout throws before access is verified. The method returns false without
        /// touching the layout when no style is set; otherwise it returns the style's own result
        /// for this range.
        /// </summary>
        internal bool TryApply(IServiceProvider services, ITextLayout textLayout)
        {
            Validate.IsNotNull(textLayout, nameof(textLayout));
            VerifyAccess();

            // Style is read once into a local, so the null check and the call both see the same
            // value.
            TextFormattingStyle currentStyle = this.Style;

            if (currentStyle == null)
            {
                return false;
            }

            TextRange applyRange = this.Range;
            return currentStyle.TryApply(services, textLayout, applyRange);
        }

		public static readonly DependencyProperty RangeProperty =
            DependencyProperty.Register(
                "Range",
                typeof(TextRange),
                typeof(TextFormattingExtent),
                new PropertyMetadata(
				    TextRange.All));

		public TextRange Range
		{
		    get
		    {
		        return (TextRange)GetValue(RangeProperty);
		    }

		    set
		    {
		        SetValue(RangeProperty, value);
		    }
		}
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register(
                "Style",
                typeof(TextFormattingStyle),
                typeof(TextFormattingExtent),
                new PropertyMetadata(
				    null));

		public TextFormattingStyle Style
		{
		    get
		    {
		        return (TextFormattingStyle)GetValue(StyleProperty);
		    }

		    set
		    {
		        SetValue(StyleProperty, value);
		    }
		}
    }
}
