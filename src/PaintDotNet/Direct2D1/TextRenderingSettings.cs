/*
 * Holds process-wide default text rendering settings and applies them to Direct2D device contexts.
 * The static constructor copies the system's gamma, contrast, ClearType level, pixel geometry and
 * grid-fit values from TextRenderingParametersCache. The two mode properties resolve Default
 * against the cache's font smoothing state. GetDefaultParametersNoAddRef combines both; Initialize
 * applies the result unconditionally, while EnsureInitialized applies it only where the context
 * has nothing set.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;

namespace PaintDotNet.Direct2D1
{
    internal static class TextRenderingSettings
    {
        private static float defaultTextGamma;
        private static float defaultTextEnhancedContrast;
        private static float defaultTextGrayscaleEnhancedContrast;
        private static float defaultTextClearTypeLevel;
        private static PixelGeometry defaultTextPixelGeometry;
        private static GridFitMode defaultTextGridFitMode;

        /// <summary>
        /// These two modes are not read from the system and change only through the property
        /// setters. Each property's getter also consults the other's field.
        /// </summary>
        private static TextRenderingMode defaultTextRenderingMode;
        private static TextAntialiasMode defaultTextAntialiasMode;

        static TextRenderingSettings()
        {
            RefreshDefaults();
        }

        private static void RefreshDefaults()
        {
            using var activity = Systrace.BeginEvent($"{nameof(TextRenderingSettings)}::{nameof(RefreshDefaults)}");

            // The cache is refreshed before GetDefault so the copied values reflect current system
            // settings. The returned parameters are disposed as soon as their values are copied.
            TextRenderingParametersCache.Refresh();

            using (ITextRenderingParameters textRenderingParams = TextRenderingParametersCache.Instance.GetDefault())
            {
                defaultTextGamma = textRenderingParams.Gamma;
                defaultTextEnhancedContrast = textRenderingParams.EnhancedContrast;
                defaultTextGrayscaleEnhancedContrast = textRenderingParams.GrayscaleEnhancedContrast;
                defaultTextClearTypeLevel = textRenderingParams.ClearTypeLevel;
                defaultTextPixelGeometry = textRenderingParams.PixelGeometry;
                defaultTextGridFitMode = textRenderingParams.GridFitMode;
            }
        }

        public static TextRenderingMode DefaultTextRenderingMode
        {
            get
            {
                // An aliased antialias mode forces aliased rendering whatever rendering mode is
                // stored.
                if (defaultTextAntialiasMode == TextAntialiasMode.Aliased)
                {
                    return TextRenderingMode.Aliased;
                }
                else if (defaultTextRenderingMode == TextRenderingMode.Default)
                {
                    // For a stored Default, disabled font smoothing gives Aliased.
                    // FontSmoothingType 1 gives GdiClassic and 2 gives
                    // NaturalSymmetricDownsampled; any other type falls through and returns
                    // Default. For example, type 2 with both fields Default yields
                    // NaturalSymmetricDownsampled here and ClearType from
                    // DefaultTextAntialiasMode.
                    if (!TextRenderingParametersCache.Instance.IsFontSmoothingEnabled)
                    {
                        return TextRenderingMode.Aliased;
                    }
                    else
                    {
                        switch (TextRenderingParametersCache.Instance.FontSmoothingType)
                        {
                            case 1:
                                return TextRenderingMode.GdiClassic;
                            case 2:
                                return TextRenderingMode.NaturalSymmetricDownsampled;
                            default:
                                break;
                        }
                    }
                }

                return defaultTextRenderingMode;
            }

            set
            {
                defaultTextRenderingMode = value;
            }
        }

        public static TextAntialiasMode DefaultTextAntialiasMode
        {
            get
            {
                // Aliased rendering forces aliased antialiasing and Outline rendering forces
                // grayscale. Both checks read the stored field, not the resolved
                // DefaultTextRenderingMode.
                if (defaultTextRenderingMode == TextRenderingMode.Aliased)
                {
                    return TextAntialiasMode.Aliased;
                }
                else if (defaultTextRenderingMode == TextRenderingMode.Outline)
                {
                    return TextAntialiasMode.Grayscale;
                }
                else if (defaultTextAntialiasMode == TextAntialiasMode.Default)
                {
                    // Same resolution as the rendering property: smoothing off gives Aliased, type
                    // 1 Grayscale, type 2 ClearType, and any other type returns the stored
                    // Default.
                    if (!TextRenderingParametersCache.Instance.IsFontSmoothingEnabled)
                    {
                        return TextAntialiasMode.Aliased;
                    }
                    else
                    {
                        switch (TextRenderingParametersCache.Instance.FontSmoothingType)
                        {
                            case 1:
                                return TextAntialiasMode.Grayscale;

                            case 2:
                                return TextAntialiasMode.ClearType;
                        }
                    }
                }

                return defaultTextAntialiasMode;
            }

            set
            {
                defaultTextAntialiasMode = value;
            }
        }

        /// <summary>
        /// Builds a parameters value from the copied fields plus the resolved rendering mode and
        /// returns the cache's instance for it. Callers here pass it straight to
        /// SetTextRenderingParameters without disposing it.
        /// </summary>
        internal static ITextRenderingParameters GetDefaultParametersNoAddRef()
        {
            var cache = TextRenderingParametersCache.Instance;

            var p = new TextRenderingParameters(
                    defaultTextGamma,
                    defaultTextEnhancedContrast,
                    defaultTextGrayscaleEnhancedContrast,
                    defaultTextClearTypeLevel,
                    defaultTextPixelGeometry,
                    DefaultTextRenderingMode,
                    defaultTextGridFitMode);

            return cache.GetNoAddRef(in p);
        }

        /// <summary>
        /// Fills in only what the context lacks, so explicit settings survive. An antialias mode of
        /// Default is replaced with the resolved default, and parameters are set only when the
        /// context returns none.
        /// </summary>
        public static void EnsureInitialized(IDeviceContext deviceContext)
        {
            if (deviceContext.TextAntialiasMode == TextAntialiasMode.Default)
            {
                deviceContext.TextAntialiasMode = DefaultTextAntialiasMode;
            }

            // The queried parameters are disposed by this block whether or not new ones are
            // applied.
            using (ITextRenderingParameters currentParams = deviceContext.GetTextRenderingParameters())
            {
                if (currentParams is null)
                {
                    ITextRenderingParameters textRenderingParams = GetDefaultParametersNoAddRef();
                    deviceContext.SetTextRenderingParameters(textRenderingParams);
                }
            }
        }

        /// <summary>
        /// Unlike EnsureInitialized, this overwrites both the antialias mode and the text rendering
        /// parameters whatever the context already holds.
        /// </summary>
        public static void Initialize(IDeviceContext deviceContext)
        {
            deviceContext.TextAntialiasMode = DefaultTextAntialiasMode;
            ITextRenderingParameters textRenderingParams = GetDefaultParametersNoAddRef();
            deviceContext.SetTextRenderingParameters(textRenderingParams);
        }
    }
}
