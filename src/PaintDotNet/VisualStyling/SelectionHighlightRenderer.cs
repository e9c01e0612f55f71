/*
 * Picks the text and background colors for the highlight states of a selection, and turns them
 * into brushes in the renderer's device color space. Under any theme other than Aero each state
 * maps to a system color. Under Aero all four states share one fixed text color and one fixed back
 * color. Every color starts as sRGB, goes through GetColor for conversion, and is then looked up
 * in the shared solid brush cache. HighlightState starts at None and drives EmbeddedTextBrush and
 * EmbeddedTextColor each time they are read.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.UI.Media;
using System;
using SystemColors = System.Drawing.SystemColors;

namespace PaintDotNet.VisualStyling
{
    internal sealed partial class SelectionHighlightRenderer : IDisposable
    {
        /// <summary>
        /// Fixed at construction; a value other than Srgb or ScRgbLinear makes every brush lookup
        /// throw in GetColor.
        /// </summary>
        private readonly Direct2D1.DeviceColorSpace colorSpace;
        private LinearGradientBrush? backFillLinearGradientBrush;
        private readonly SolidColorBrush backFillSolidColorBrush = new();
        private readonly SolidColorBrush insetRectBrush = new();
        private readonly SolidColorBrush outlineBrush = new();

        public SelectionHighlightRenderer(
            Direct2D1.DeviceColorSpace colorSpace = Direct2D1.DeviceColorSpace.Srgb)
        {
            this.colorSpace = colorSpace;
            HighlightState = HighlightState.None;
        }

        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Srgb colors pass through unchanged, while ScRgbLinear converts the sRGB-encoded channels
        /// to linear values, so the same theme color is stored in the encoding the target color
        /// space expects.
        /// </summary>
        private ColorRgba128Float GetColor(SrgbColorA srgbColor)
        {
            return colorSpace switch
            {
                Direct2D1.DeviceColorSpace.Srgb
                    => srgbColor,
                Direct2D1.DeviceColorSpace.ScRgbLinear
                    => srgbColor.ToLinear(),
                _
                    => throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(colorSpace)),
            };
        }

        public HighlightState HighlightState
        {
            get;
            set;
        }

        /// <summary>
        /// Recomputed on every read from the current HighlightState, so changing the state takes
        /// effect on the next access with no cached brush to invalidate.
        /// </summary>
        public Brush EmbeddedTextBrush => GetEmbeddedTextBrush(HighlightState);

        public SrgbColorA EmbeddedTextColor => GetEmbeddedTextColor(HighlightState);

        private static SrgbColorA GetEmbeddedTextColor(HighlightState highlightState)
        {
            // Focused and Selected share HighlightText, and Disabled uses GrayText; an undefined
            // enum value throws rather than falling back to a default color.
            if (ThemeConfig.EffectiveTheme != PdnTheme.Aero)
            {
                switch (highlightState)
                {
                    case HighlightState.Focused:
                        return (SrgbColorA)SystemColors.HighlightText;
                    case HighlightState.None:
                        return (SrgbColorA)SystemColors.WindowText;
                    case HighlightState.Disabled:
                        return (SrgbColorA)SystemColors.GrayText;
                    case HighlightState.Selected:
                        return (SrgbColorA)SystemColors.HighlightText;
                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(highlightState);
                }
            }
            else
            {
                // Under Aero the state does not change the text color, but the cases are still
                // listed so that undefined values reach the throw.
                switch (highlightState)
                {
                    case HighlightState.Focused:
                    case HighlightState.None:
                    case HighlightState.Disabled:
                    case HighlightState.Selected:
                        return (SrgbColorA)AeroColors.FormTextColor;
                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(highlightState);
                }
            }
        }

        /// <summary>
        /// Builds the brush in two steps: first the theme color for the state, then the color-space
        /// conversion. The cache lookup therefore keys on the converted color.
        /// </summary>
        private Brush GetEmbeddedTextBrush(HighlightState highlightState)
        {
            SrgbColorA color = GetEmbeddedTextColor(highlightState);
            return SolidColorBrushCache.Get(GetColor(color));
        }
        
        /// <summary>
        /// Follows the same path as the text brush, using the background color for the state
        /// instead.
        /// </summary>
        private Brush GetSelectionBackBrush(HighlightState state)
        {
            SrgbColorA color = GetSelectionBackColor(state);
            return SolidColorBrushCache.Get(GetColor(color));
        }

        private static SrgbColorA GetSelectionBackColor(HighlightState state)
        {
            if (ThemeConfig.EffectiveTheme != PdnTheme.Aero)
            {
                switch (state)
                {
                    case HighlightState.Focused:
                        return (SrgbColorA)SystemColors.Highlight;
                    case HighlightState.None:
                        return (SrgbColorA)SystemColors.Window;
                    case HighlightState.Disabled:
                        // Disabled uses InactiveCaption so that it stays visibly different from
                        // the Highlight color used by Focused and Selected.
                        return (SrgbColorA)SystemColors.InactiveCaption;
                    case HighlightState.Selected:
                        return (SrgbColorA)SystemColors.Highlight;
                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(state);
                }
            }
            else
            {
                switch (state)
                {
                    case HighlightState.Focused:
                    case HighlightState.None:
                    case HighlightState.Disabled:
                    case HighlightState.Selected:
                        return (SrgbColorA)AeroColors.FormBackColor;
                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(state);
                }
            }
        }

        /// <summary>
        /// A stroke is centered on its path, so each edge is first pulled in by half the thickness
        /// to keep the whole stroke inside bounds. For example, bounds of 0,0,10,10 with thickness
        /// 2 give an inset of 1 and an inner rectangle of 1,1,8,8, whose stroke spans 0 to 10.
        /// </summary>
        private static void DrawInsetRectangle(
            Direct2D1.IDrawingContext dc,
            Rendering.RectDouble bounds,
            ObjectModel.IResourceProvider<Direct2D1.IDeviceBrush> brush,
            double thickness)
        {
            double inset = thickness / 2;
            Rendering.RectDouble innerRect = Rendering.RectDouble.Inflate(bounds, -inset, -inset);
            dc.DrawRectangle(innerRect, brush, thickness);
        }
    }
}
