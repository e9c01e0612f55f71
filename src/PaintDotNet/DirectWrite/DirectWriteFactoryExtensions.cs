/*
 * Extension methods that cache font helpers on a factory's innermost object, keyed by private
 * sentinel objects, so repeated calls on the same factory return the same font map or system-fonts
 * instance. The font map is cached as two separate instances, one for each value of the
 * hide-inactive flag. A factory whose innermost object is not a container throws an internal
 * error.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.SystemLayer;

namespace PaintDotNet.DirectWrite
{
    internal static class DirectWriteFactoryExtensions
    {
        private static readonly object gdiFontMapHideInactiveFontsKey = new();
        private static readonly object gdiFontMapShowInactiveFontsKey = new();
        private static readonly object gdiSystemFontsKey = new();

        public static IGdiFontMap GetGdiFontMap(this IDirectWriteFactory factory, bool hideInactiveFonts)
        {
            object key = hideInactiveFonts
                ? gdiFontMapHideInactiveFontsKey
                : gdiFontMapShowInactiveFontsKey;

            if (factory.GetInnermostRef() is not IObjectRefContainer container)
            {
                throw new InternalErrorException();
            }

            IGdiFontMap fontMap = container.GetOrAttachObjectRef(
                key,
                () => new GdiFontMap(factory, hideInactiveFonts));

            return fontMap;
        }

        public static ISystemFonts GetSystemFonts(this IDirectWriteFactory factory, bool refresh = true)
        {
            if (factory.GetInnermostRef() is not IObjectRefContainer container)
            {
                throw new InternalErrorException();
            }

            ISystemFonts systemFonts = container.GetOrAttachObjectRef(
                gdiSystemFontsKey,
                () => new GdiSystemFonts(factory));

            // By default, Refresh runs on every call, including the first call right after
            // creation; pass false to use the cached state as it is.
            if (refresh)
            {
                systemFonts.Refresh();
            }

            return systemFonts;
        }

        /// <summary>
        /// Unpacks the property bundle into the five-argument overload, in the same field order.
        /// </summary>
        public static ITextRenderingParams CreateCustomTextRenderingParams(this IDirectWriteFactory dwFactory, TextRenderingProperties props)
        {
            return dwFactory.CreateCustomTextRenderingParams(
                props.Gamma,
                props.EnhancedContrast,
                props.ClearTypeLevel,
                props.PixelGeometry,
                props.RenderingMode);
        }
    }
}
