/*
 * Describes a DirectWrite text layout as a freezable object with dependency properties: the text,
 * the font values inherited from TextFormat, a maximum box, a layout algorithm with its GDI
 * settings, and a collection of formatting extents. Constructors only assign properties, and each
 * of them gives FormattingExtents a collection because that property has no registered default.
 * Through IResourceProvider<ITextLayout>, CreateResource turns the current property values into an
 * ITextLayout: it builds a text format, picks the factory call from LayoutAlgorithm, then applies
 * the extents in order. CanUpdateResource always answers false, so an existing layout is never
 * updated in place.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Windows;
using FontStretch = PaintDotNet.DirectWrite.FontStretch;
using FontStyle = PaintDotNet.DirectWrite.FontStyle;
using FontWeight = PaintDotNet.DirectWrite.FontWeight;

namespace PaintDotNet.UI.Media
{
    internal sealed class TextLayout
        : TextFormat,
        IResourceProvider<ITextLayout>
    {
        public TextLayout()
        {
            // FormattingExtents is registered without a default value and its getter passes the
            // value through NotNull, so an empty collection is assigned here and in every other
            // constructor.
            this.FormattingExtents = [];
        }

        public TextLayout(
            string text,
            string? fontFamilyName,
            FontWeight fontWeight,
            FontStyle fontStyle,
            FontStretch fontStretch,
            double fontSize)
        {
            // Each value goes through its dependency property setter, so Text is subject to the
            // same coercion as a later assignment.
            this.Text = text;
            this.FontFamilyName = fontFamilyName;
            this.FontWeight = fontWeight;
            this.FontStyle = fontStyle;
            this.FontStretch = fontStretch;
            this.FontSize = fontSize;
            this.FormattingExtents = [];
        }

        public TextLayout(
            string text,
            string? fontFamilyName,
            FontWeight fontWeight,
            FontStyle fontStyle,
            FontStretch fontStretch,
            double fontSize,
            double maxWidth,
            double maxHeight)
        {
            this.Text = text;
            this.FontFamilyName = fontFamilyName;
            this.FontWeight = fontWeight;
            this.FontStyle = fontStyle;
            this.FontStretch = fontStretch;
            this.FontSize = fontSize;
            this.MaxWidth = maxWidth;
            this.MaxHeight = maxHeight;
            this.FormattingExtents = [];
        }

        public TextLayout(
            string text,
            string? fontFamilyName,
            FontWeight fontWeight,
            FontStyle fontStyle,
            FontStretch fontStretch,
            double fontSize,
            double maxWidth,
            double maxHeight,
            IEnumerable<TextFormattingExtent> formattingExtents)
        {
            this.Text = text;
            this.FontFamilyName = fontFamilyName;
            this.FontWeight = fontWeight;
            this.FontStyle = fontStyle;
            this.FontStretch = fontStretch;
            this.FontSize = fontSize;
            this.MaxWidth = maxWidth;
            this.MaxHeight = maxHeight;
            // Builds a new collection from the given sequence instead of storing the caller's
            // enumerable as the property value.
            this.FormattingExtents = new(formattingExtents);
        }

        public TextLayout(string text, TextFormat textFormat)
        {
            this.Text = text;
            // CopyValues copies textFormat's values onto this instance, so the font settings come
            // from that object rather than from separate arguments.
            TextFormat.CopyValues(this, textFormat);
            this.FormattingExtents = [];
        }

        public TextLayout(string text, TextFormat textFormat, double maxWidth, double maxHeight)
        {
            this.Text = text;
            TextFormat.CopyValues(this, textFormat);
            this.MaxWidth = maxWidth;
            this.MaxHeight = maxHeight;
            this.FormattingExtents = [];
        }

        public TextLayout(string text, TextFormat textFormat, IEnumerable<TextFormattingExtent> formattingExtents, double maxWidth, double maxHeight)
        {
            this.Text = text;
            TextFormat.CopyValues(this, textFormat);
            this.FormattingExtents = new(formattingExtents);
            this.MaxWidth = maxWidth;
            this.MaxHeight = maxHeight;
        }

        public TextLayout(string text, TextFormat textFormat, ReadOnlySpan<TextFormattingExtent> formattingExtents, double maxWidth, double maxHeight)
        {
            this.Text = text;
            TextFormat.CopyValues(this, textFormat);
            // Same as the enumerable overload, but the new collection is filled from a span.
            this.FormattingExtents = new(formattingExtents);
            this.MaxWidth = maxWidth;
            this.MaxHeight = maxHeight;
        }

        /// <summary>
        /// Supplies a blank TextLayout, whose parameterless constructor already sets an empty
        /// FormattingExtents.
        /// </summary>
        protected override Freezable CreateInstanceCore() => new TextLayout();

        /// <summary>
        /// Hides the base Clone only to return the derived type; the cast matches the TextLayout
        /// produced by CreateInstanceCore.
        /// </summary>
        public new TextLayout Clone()
        {
            return (TextLayout)base.Clone();
        }

        /// <summary>
        /// The metadata default is null, and the coercion callback replaces a null base value with
        /// an empty string.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                nameof(Text),
                typeof(string),
                typeof(TextLayout),
                new PropertyMetadata(null, null, (dO, bV) => CoerceTextProperty(bV)));

        public string Text
        {
            get => (string)GetValue(TextProperty).NotNull();
            set => SetValue(TextProperty, value.NotNull());
        }

        private static object CoerceTextProperty(object baseValue) => baseValue ?? string.Empty;

        /// <summary>
        /// Selects which factory call CreateResource makes; Normal unless set.
        /// </summary>
        public static readonly DependencyProperty LayoutAlgorithmProperty =
            DependencyProperty.Register(
                nameof(LayoutAlgorithm),
                typeof(TextLayoutAlgorithm),
                typeof(TextLayout),
                new PropertyMetadata(TextLayoutAlgorithm.Normal.Box()));

        public TextLayoutAlgorithm LayoutAlgorithm
        {
            get => (TextLayoutAlgorithm)GetValue(LayoutAlgorithmProperty).NotNull();
            set => SetValue(LayoutAlgorithmProperty, value.Box());
        }

        /// <summary>
        /// The default of 1.0 is the value written in the metadata. It is only read by the
        /// GDI-compatible algorithms.
        /// </summary>
        public static readonly DependencyProperty GdiPixelsPerDipProperty =
            DependencyProperty.Register(
                nameof(GdiPixelsPerDip),
                typeof(double),
                typeof(TextLayout),
                new PropertyMetadata(1.0.Box()));

        public double GdiPixelsPerDip
        {
            get => (double)GetValue(GdiPixelsPerDipProperty).NotNull();
            set => SetValue(GdiPixelsPerDipProperty, value.Box());
        }

        /// <summary>
        /// Read only by the GdiNatural and GdiClassic branch of CreateResource, where it is
        /// narrowed to single precision; identity unless set.
        /// </summary>
        public static readonly DependencyProperty GdiTransformProperty =
            DependencyProperty.Register(
                nameof(GdiTransform),
                typeof(Matrix3x2Double),
                typeof(TextLayout),
                new PropertyMetadata(Matrix3x2Double.BoxedIdentity));

        public Matrix3x2Double GdiTransform
        {
            get => (Matrix3x2Double)GetValue(GdiTransformProperty).NotNull();
            set => SetValue(GdiTransformProperty, value);
        }

        /// <summary>
        /// Defaults to 65535, which is also the upper bound CreateResource clamps to, so an unset
        /// width leaves the layout as wide as that method allows.
        /// </summary>
        public static readonly DependencyProperty MaxWidthProperty =
            DependencyProperty.Register(
                nameof(MaxWidth),
                typeof(double),
                typeof(TextLayout),
                new PropertyMetadata(65535.0.Box()));

        public double MaxWidth
        {
            // https://learn.microsoft.com/en-us/windows/win32/api/dwrite/ns-dwrite-dwrite_text_metrics
            // "DirectWrite uses the DirectX convention that device-independent pixel (DIP) values are relative to this
            // DPI level and then converted to physical pixels according to the monitor on which the text will be displayed.
            // [...] In WPF, an item with a size of 1/96 of an inch on any monitor is considered to be 1 DIP in size
            // by definition. This means that all WPF applications will export DIPs with a fixed DPI of 96.
            // That is, even on a 120 DPI monitor, a WPF application will consider 96 DIPs to be one inch in physical size."

            get => (double)GetValue(MaxWidthProperty).NotNull();
            set => SetValue(MaxWidthProperty, value.Box());
        }

        /// <summary>
        /// Same default and clamp range as MaxWidth.
        /// </summary>
        public static readonly DependencyProperty MaxHeightProperty =
            DependencyProperty.Register(
                nameof(MaxHeight),
                typeof(double),
                typeof(TextLayout),
                new PropertyMetadata(65535.0.Box()));

        public double MaxHeight
        {
            // https://learn.microsoft.com/en-us/windows/win32/api/dwrite/ns-dwrite-dwrite_text_metrics
            // "DirectWrite uses the DirectX convention that device-independent pixel (DIP) values are relative to this
            // DPI level and then converted to physical pixels according to the monitor on which the text will be displayed.
            // [...] In WPF, an item with a size of 1/96 of an inch on any monitor is considered to be 1 DIP in size
            // by definition. This means that all WPF applications will export DIPs with a fixed DPI of 96.
            // That is, even on a 120 DPI monitor, a WPF application will consider 96 DIPs to be one inch in physical size."

            get => (double)GetValue(MaxHeightProperty).NotNull();
            set => SetValue(MaxHeightProperty, value.Box());
        }

        /// <summary>
        /// Registered without metadata, so there is no default collection; the constructors supply
        /// one.
        /// </summary>
        public static readonly DependencyProperty FormattingExtentsProperty =
            DependencyProperty.Register(
                nameof(FormattingExtents),
                typeof(TextFormattingExtentCollection),
                typeof(TextLayout));

        public TextFormattingExtentCollection FormattingExtents
        {
            get => (TextFormattingExtentCollection)GetValue(FormattingExtentsProperty).NotNull();
            set => SetValue(FormattingExtentsProperty, value.NotNull());
        }

        /// <summary>
        /// The base object's ID and Version serve as the identity and version reported through
        /// IResourceProvider.
        /// </summary>
        ResourceID IResourceProvider.ResourceID => ID;

        long IResourceProvider.ResourceVersion => Version;

        IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
        {
            // Uses the shared DirectWriteFactory.Instance rather than a factory taken from
            // services.
            IDirectWriteFactory dWriteFactory = DirectWriteFactory.Instance;

            string text = Text ?? string.Empty;

            // Limits both sizes to 0..65535 before they are narrowed to float; for example a
            // MaxWidth of -20 becomes 0 and 100000 becomes 65535.
            double maxWidth = Math.Clamp(MaxWidth, 0, 65535);
            double maxHeight = Math.Clamp(MaxHeight, 0, 65535);

            using ITextFormat textFormat = CreateTextFormat(services);

            ITextLayout textLayout;
            switch (LayoutAlgorithm)
            {
                case TextLayoutAlgorithm.Normal:
                    textLayout = dWriteFactory.CreateTextLayout(
                        text,
                        textFormat,
                        (float)maxWidth,
                        (float)maxHeight);
                    break;

                case TextLayoutAlgorithm.GdiNatural:
                case TextLayoutAlgorithm.GdiClassic:
                    // Both GDI algorithms share one factory call, and this flag is what tells them
                    // apart: true for GdiNatural, false for GdiClassic.
                    bool useGdiNatural = LayoutAlgorithm == TextLayoutAlgorithm.GdiNatural;
                    double gdiPixelsPerDip = GdiPixelsPerDip;

                    Matrix3x2Double gdiTransformD = GdiTransform;
                    // The double-precision matrix is narrowed to the float form the factory call
                    // takes.
                    Matrix3x2Float? gdiTransform = (Matrix3x2Float)gdiTransformD;

                    textLayout = dWriteFactory.CreateGdiCompatibleTextLayout(
                        text,
                        textFormat,
                        (float)maxWidth,
                        (float)maxHeight,
                        (float)gdiPixelsPerDip,
                        gdiTransform,
                        useGdiNatural);

                    break;

                default:
                    // Any value other than the three handled members is rejected with an
                    // exception, so no layout is returned.
                    throw ExceptionUtil.InvalidEnumArgumentException(this.LayoutAlgorithm);

            }

            // Extents are applied one by one in collection order after the layout exists; null
            // entries are skipped and TryApply's result is ignored, so one extent that does not
            // apply does not stop the others.
            TextFormattingExtentCollection formattingExtents = FormattingExtents;
            if (formattingExtents is not null)
            {
                foreach (TextFormattingExtent textFormattingExtent in formattingExtents)
                {
                    textFormattingExtent?.TryApply(services, textLayout);
                }
            }

            return textLayout;
        }

        /// <summary>
        /// Always false, so a changed TextLayout never patches an existing ITextLayout and
        /// UpdateResource below is not meant to run.
        /// </summary>
        bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion) => false;

        void IResourceProvider.UpdateResource(
            IServiceProvider services,
            IObjectRef resource,
            long oldVersion)
        {
            // Throws unconditionally, matching the false answer from CanUpdateResource.
            throw new InvalidOperationException();
        }
    }
}
