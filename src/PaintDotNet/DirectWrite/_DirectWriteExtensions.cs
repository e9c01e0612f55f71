using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Runtime;
using System.Buffers;
using System.ComponentModel.Design;
using System.Drawing;

namespace PaintDotNet.DirectWrite
{
    public static class DirectWriteFactoryExtensions
    {
        /// <summary>
        /// Separate identity keys keep a cached font map for each value of hideInactiveFonts.
        /// </summary>
        private static readonly object gdiFontMapHideInactiveFontsKey = new();
        private static readonly object gdiFontMapShowInactiveFontsKey = new();
        private static readonly object gdiSystemFontsKey = new();

        public static IGdiFontMap GetGdiFontMap(this IDirectWriteFactory factory, bool hideInactiveFonts = true)
        {
            object key = hideInactiveFonts ? gdiFontMapHideInactiveFontsKey : gdiFontMapShowInactiveFontsKey;
            // The map is cached on the innermost object, so proxies and wrappers of the same
            // factory share it. The caller gets a new reference that it must dispose.
            var value = factory.GetInnermostRef().GetOrSetValue<IGdiFontMap>(key, () => new GdiFontMap(factory, hideInactiveFonts));
            return value.CreateRef();
        }

        public static ISystemFonts GetSystemFonts(this IDirectWriteFactory factory, bool refresh = true)
        {
            var value = factory.GetInnermostRef().GetOrSetValue<ISystemFontsInternal>(gdiSystemFontsKey, () => new GdiSystemFonts(factory));

            // The shared cached instance is refreshed on each call unless refresh is false, so
            // callers who only read can skip that cost.
            if (refresh)
            {
                value.Refresh();
            }

            return value.CreateRef();
        }

        /// <summary>
        /// Creates an <see cref="ITextFormat"/> instance from a <see cref="FontProperties" />
        /// instance, a size, and an optional <see cref="IFontCollection"/> (font family provider) instance.
        /// </summary>
        /// <param name="factory">The <see cref="IDirectWriteFactory"/> instance to call <see cref="IDirectWriteFactory.CreateTextFormat(string, IFontCollection, FontWeight, FontStyle, FontStretch, float, string?)"/> on.</param>
        /// <param name="fontProperties">
        /// An instance of <see cref="FontProperties"/> which describes the desired font.
        /// This parameter cannot be <see langword="null"/>.
        /// </param>
        /// <param name="dipSize">The desired pixel size of the rendered text.</param>
        /// <param name="fontCollection">
        /// An instance of <see cref="IFontCollection"/> which provides the font family data.
        /// Pass in <see langword="null"/> to use the system font collection.
        /// </param>
        /// <returns>
        /// An instance of <see cref="ITextFormat"/> which satisfies the requirements described by this method's parameters.
        /// It is your responsibility to dispose of these <see cref="ITextFormat"/> instances once you are finished.
        /// </returns>
        public static ITextFormat CreateTextFormat(
            this IDirectWriteFactory factory,
            FontProperties fontProperties,
            float dipSize,
            IFontCollection? fontCollection = null,
            string? localeName = null)
        {
            // The factory argument is not validated here; the overload it calls below checks it.
            Validate.IsNotNull(fontProperties);

            return factory.CreateTextFormat(fontProperties.WithSize(dipSize), fontCollection, localeName);
        }

        /// <summary>
        /// Creates an <see cref="ITextFormat"/> instance with the specified font properties.
        /// </summary>
        /// <param name="factory">The <see cref="IDirectWriteFactory"/> instance to call <see cref="IDirectWriteFactory.CreateTextFormat(string, IFontCollection, FontWeight, FontStyle, FontStretch, float, string?)"/> on.</param>
        /// <param name="fontProperties">
        /// An instance of <see cref="SizedFontProperties"/> which describes the desired font.
        /// This parameter cannot be <see langword="null"/>.
        /// </param>
        /// <param name="fontCollection">
        /// An instance of <see cref="IFontCollection"/> which provides the font family data.
        /// Pass in <see langword="null"/> to use the system font collection.
        /// </param>
        /// <returns>
        /// An instance of <see cref="ITextFormat"/> which satisfies the requirements described by this method's parameters.
        /// It is your responsibility to dispose of these <see cref="ITextFormat"/> instances once you are finished.
        /// </returns>
        public static ITextFormat CreateTextFormat(
            this IDirectWriteFactory factory,
            SizedFontProperties fontProperties,
            IFontCollection? fontCollection = null,
            string? localeName = null)
        {
            Validate.Begin()
                .IsNotNull(factory)
                .IsNotNull(fontProperties)
                .Check();

            return factory.CreateTextFormat(
                fontProperties.FontFamilyName,
                fontCollection,
                fontProperties.Weight,
                fontProperties.Style,
                fontProperties.Stretch,
                fontProperties.DipSize,
                localeName);
        }
    }
}
