/*
 * Draws command-link button backgrounds and picks the text color and content rectangle for a given
 * button state. When the dark theme is in effect and AeroColors.IsDark is true, DrawBackground
 * hands off to DrawDarkBackground, which fills flat colors. Otherwise it tries the command-link
 * visual style element, then a push-button element, then ButtonRenderer on a GDI+ Graphics over
 * the context's HDC, and may add a translucent back-color overlay. GetTextColor and
 * GetContentRectangle try one source after another, using a resultValid flag, until one yields a
 * value.
 */
using PaintDotNet;
using PaintDotNet.Controls;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using VSE = System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace PaintDotNet.VisualStyling
{
    internal static class CommandLinkGdip
    {
        public static void DrawBackground(
            IDeviceContext dc,
            PdnPushButtonState state,
            Rectangle rect,
            Color backColor,
            Control childControl)
        {
            // When a dark theme is active, draw the dark-mode button visual directly.
            if (ThemeConfig.EffectiveTheme == PdnTheme.Dark && AeroColors.IsDark)
            {
                DrawDarkBackground(dc, state, rect, backColor, childControl);
                return;
            }

            // A null element means no visual style renderer is in use, and later steps fall back
            // to ButtonRenderer; 255 means no overlay is needed.
            VSE element = null;
            int foregroundColorAlpha = 255;

            try
            {
                // The state enum value is passed straight through as the visual style state id.
                element = VSE.CreateElement(VisualStyleElementEx.CommandLink.ClassName, VisualStyleElementEx.CommandLink.Part, (int)state);
                // If visual styles are off or the theme has no command-link part, the push-button
                // fallback below takes over.
                if (!VisualStyleRenderer.IsSupported || !VisualStyleRenderer.IsElementDefined(element))
                {
                    element = null;
                }
            }
            catch (InvalidOperationException)
            {
                element = null;
            }

            if (element is null)
            {
                // Each push-button fallback state also sets how much of the element shows through
                // the back-color overlay drawn later; Normal at 0 is fully hidden, and Default at
                // 95 is partly visible.
                switch (state)
                {
                    case PdnPushButtonState.Normal:
                        foregroundColorAlpha = 0;
                        element = VSE.Button.PushButton.Normal;
                        break;

                    case PdnPushButtonState.Hot:
                        element = VSE.Button.PushButton.Hot;
                        break;

                    case PdnPushButtonState.Pressed:
                        element = VSE.Button.PushButton.Pressed;
                        break;

                    case PdnPushButtonState.Disabled:
                        element = VSE.Button.PushButton.Disabled;
                        break;

                    case PdnPushButtonState.Default:
                    case PdnPushButtonState.DefaultAnimate:
                        element = VSE.Button.PushButton.Default;
                        foregroundColorAlpha = 95;
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException<PdnPushButtonState>(state, "state");
                }
            }

            if (element is not null)
            {
                try
                {
                    // The support check is made again here because the push-button element chosen
                    // above has not yet been checked against it.
                    if (VisualStyleRenderer.IsSupported)
                    {
                        VisualStyleRenderer renderer = VisualStyleRendererUtil.GetRenderer(element);

                        // The parent is painted first so that transparent parts of the element,
                        // such as rounded corners, show the parent rather than stale pixels.
                        renderer.DrawParentBackground(
                            dc,
                            rect,
                            childControl);

                        renderer.DrawBackground(
                            dc,
                            rect);
                    }
                    else
                    {
                        element = null;
                    }
                }
                catch (Exception ex)
                {
                    // Critical exceptions are rethrown; any other failure clears the element so
                    // the classic ButtonRenderer draws the button instead.
                    if (ExceptionUtil.IsCriticalException(ex))
                    {
                        throw;
                    }

                    element = null;
                }
            }

            // A GDI+ Graphics is needed either to draw the classic button or to paint the overlay
            // on top of the themed one.
            if ((element is null) || (foregroundColorAlpha != 255))
            {
                using HdcScope hdcScope = dc.UseHdc();
                using Graphics g = Graphics.FromHdc(hdcScope);

                if (element is null)
                {
                    // The cast assumes the two enums share numeric values; DefaultAnimate is
                    // mapped to Default because it has no PushButtonState counterpart.
                    PushButtonState pushButtonState =
                        state switch
                        {
                            PdnPushButtonState.DefaultAnimate => PushButtonState.Default,
                            _ => (PushButtonState)state,
                        };

                    ButtonRenderer.DrawButton(
                        g,
                        rect,
                        pushButtonState);
                }

                // The overlay alpha is the inverse of foregroundColorAlpha: Normal gets 255 - 0 =
                // 255, an opaque back-color fill, and Default gets 255 - 95 = 160, so about 37% of
                // the button still shows.
                if (foregroundColorAlpha != 255) // draw an overlay over their default color
                {
                    using Brush backBrush = new SolidBrush(Color.FromArgb(255 - foregroundColorAlpha, backColor));
                    // SourceOver makes the translucent brush blend with the button already drawn
                    // instead of replacing its pixels.
                    using var cm = g.UseCompositingMode(CompositingMode.SourceOver);

                    g.FillRectangle(backBrush, rect);
                }
            }
        }

        /// <summary>
        /// Draws a dark-mode button background when the dark theme is active and AeroColors.IsDark is true.
        /// </summary>
        /// <remarks>
        /// Hot / Pressed states blend ContentBackColor with FormTextColor, with Hot
        /// blended further toward the text color than Pressed.
        /// </remarks>
        public static void DrawDarkBackground(
            IDeviceContext dc,
            PdnPushButtonState state,
            Rectangle rect,
            Color backColor,
            Control childControl)
        {
            // Compute fill and border independently per state so a state can have one
            // without the other.
            Color? fillColor;
            Color? borderColor;

            switch (state)
            {
                case PdnPushButtonState.Default:
                case PdnPushButtonState.DefaultAnimate:
                    // Default carries both a fill and a translucent form-text border.
                    fillColor = backColor;
                    borderColor = Color.FromArgb(95, AeroColors.FormTextColor);
                    break;

                case PdnPushButtonState.Disabled:
                    fillColor = backColor;
                    borderColor = null;
                    break;

                case PdnPushButtonState.Hot:
                {
                    // A light overlay of the text color over the content back color, no border.
                    fillColor = (Color)ColorBgra32.Blend((ColorBgra32)AeroColors.ContentBackColor, (ColorBgra32)AeroColors.FormTextColor, 64);
                    borderColor = null;
                    break;
                }

                case PdnPushButtonState.Normal:
                    fillColor = backColor;
                    borderColor = null;
                    break;

                case PdnPushButtonState.Pressed:
                {
                    // A lighter overlay than Hot; no border.
                    fillColor = (Color)ColorBgra32.Blend((ColorBgra32)AeroColors.ContentBackColor, (ColorBgra32)AeroColors.FormTextColor, 48);
                    borderColor = null;
                    break;
                }

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException<PdnPushButtonState>(state, "state");
            }

            // If a state ends up with neither a fill nor a border, the method returns before
            // taking the HDC.
            if (!fillColor.HasValue && !borderColor.HasValue)
            {
                return;
            }

            using HdcScope hdcScope = dc.UseHdc();
            using Graphics g = Graphics.FromHdc(hdcScope);

            if (fillColor.HasValue)
            {
                // The brush comes from a per-thread cache keyed by color, so no brush is created
                // or disposed here.
                g.FillRectangle(PenBrushCache.ThreadInstance, fillColor.Value, rect);
            }

            if (borderColor.HasValue)
            {
                using Pen borderPen = new Pen(borderColor.Value, UIScaleFactor.Current.ConvertDipsToPixels(1f));
                // The inset keeps the pen inside the bounds; for example, 0,0,100,30 becomes
                // 1,1,98,28.
                g.DrawRectangle(borderPen, Rectangle.Inflate(rect, -1, -1));
            }
        }

        public static Color GetTextColor(PdnPushButtonState state)
        {
            bool resultValid = false;
            Color result = Color.Transparent;

            // In the dark theme, each state blends the form back color toward the form text color
            // using a fixed weight: 192 for Normal, Default and Pressed, 128 for Disabled, and 255
            // for Hot.
            if (!resultValid && ThemeConfig.EffectiveTheme == PdnTheme.Dark && AeroColors.IsDark)
            {
                switch (state)
                {
                    case PdnPushButtonState.Normal:
                    case PdnPushButtonState.Default:
                    case PdnPushButtonState.DefaultAnimate:
                        result = (Color)ColorBgra32.Blend((ColorBgra32)AeroColors.FormBackColor, (ColorBgra32)AeroColors.FormTextColor, 192);
                        resultValid = true;
                        break;
                    case PdnPushButtonState.Disabled:
                        result = (Color)ColorBgra32.Blend((ColorBgra32)AeroColors.FormBackColor, (ColorBgra32)AeroColors.FormTextColor, 128);
                        resultValid = true;
                        break;
                    case PdnPushButtonState.Hot:
                        result = (Color)ColorBgra32.Blend((ColorBgra32)AeroColors.FormBackColor, (ColorBgra32)AeroColors.FormTextColor, 255);
                        resultValid = true;
                        break;
                    case PdnPushButtonState.Pressed:
                        result = (Color)ColorBgra32.Blend((ColorBgra32)AeroColors.FormBackColor, (ColorBgra32)AeroColors.FormTextColor, 192);
                        resultValid = true;
                        break;

                    default:
                        // An unknown state is not an error here; it falls through to the later
                        // sources.
                        resultValid = false;
                        break;
                }
            }

            if (!resultValid)
            {
                try
                {
                    // This source is tried only when the dark theme is in effect and the user has
                    // visual styles enabled; the renderer supplies the command-link part's own
                    // text color for this state.
                    if (ThemeConfig.EffectiveTheme == PdnTheme.Dark && VisualStyleInformation.IsEnabledByUser)
                    {
                        VisualStyleRenderer renderer = VisualStyleRendererUtil.GetRenderer(VisualStyleElementEx.CommandLink.ClassName, VisualStyleElementEx.CommandLink.Part, (int)state);
                        result = renderer.GetColor(ColorProperty.TextColor);
                        resultValid = true;
                    }
                }
                catch (InvalidOperationException)
                {
                    // An InvalidOperationException from the renderer leaves the result invalid so
                    // the system colors below are used.
                    resultValid = false;
                }
            }

            if (!resultValid)
            {
                // This last step always yields a color: GrayText for Disabled and WindowText for
                // every other state.
                result = state switch
                {
                    PdnPushButtonState.Disabled => (Color)PaintDotNet.Imaging.SystemColors.GrayText,
                    _ => (Color)PaintDotNet.Imaging.SystemColors.WindowText,
                };
                resultValid = true;
            }

            return result;
        }

        public static Rectangle GetContentRectangle(IDeviceContext dc, Rectangle rect)
        {
            bool resultValid = false;
            // The incoming rectangle is the default result, so every failure path returns it
            // unchanged.
            Rectangle result = rect;

            if (!resultValid)
            {
                try
                {
                    // The themed content rectangle is asked for only when the dark theme is in
                    // effect and visual styles are enabled; it usually lies inside rect, leaving
                    // room for the element's borders.
                    if (ThemeConfig.EffectiveTheme == PdnTheme.Dark && VisualStyleInformation.IsEnabledByUser)
                    {
                        // State 0 is used because the content inset is taken as the same for all
                        // states, so the caller does not pass one.
                        VisualStyleRenderer renderer = VisualStyleRendererUtil.GetRenderer(VisualStyleElementEx.CommandLink.ClassName, VisualStyleElementEx.CommandLink.Part, 0);
                        result = renderer.GetBackgroundContentRectangle(dc, rect);
                        resultValid = true;
                    }
                }
                catch (InvalidOperationException)
                {
                    // An InvalidOperationException from the renderer drops back to the unchanged
                    // rectangle.
                    resultValid = false;
                }
            }

            if (!resultValid)
            {
                result = rect;
                resultValid = true;
            }

            return result;
        }
    }
}
