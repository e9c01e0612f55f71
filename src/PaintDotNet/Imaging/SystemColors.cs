/*
 * Exposes the standard system colors as static properties. Each property wraps the SystemColorKey
 * member of the same name in a new SystemColor, and nothing is cached here, so every access builds
 * a fresh value. Callers pass these to code that takes a SystemColor instead of handling the key
 * enum directly.
 */
using System.Diagnostics.Contracts;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal static class SystemColors
    {
        public static SystemColor ActiveBorder
        {
            get
            {
                // Uses the explicit type name, while the other getters use target-typed new; both
                // build the same kind of value.
                return new SystemColor(SystemColorKey.ActiveBorder);
            }
        }

        public static SystemColor ActiveCaption
        {
            get
            {
                return new(SystemColorKey.ActiveCaption);
            }
        }

        public static SystemColor ActiveCaptionText
        {
            get
            {
                return new(SystemColorKey.ActiveCaptionText);
            }
        }

        public static SystemColor AppWorkspace
        {
            get
            {
                return new(SystemColorKey.AppWorkspace);
            }
        }

        public static SystemColor Control
        {
            get
            {
                return new(SystemColorKey.Control);
            }
        }

        public static SystemColor ControlDark
        {
            get
            {
                return new(SystemColorKey.ControlDark);
            }
        }

        public static SystemColor ControlDarkDark
        {
            get
            {
                return new(SystemColorKey.ControlDarkDark);
            }
        }

        public static SystemColor ControlLight
        {
            get
            {
                return new(SystemColorKey.ControlLight);
            }
        }

        public static SystemColor ControlLightLight
        {
            get
            {
                return new(SystemColorKey.ControlLightLight);
            }
        }

        public static SystemColor ControlText
        {
            get
            {
                return new(SystemColorKey.ControlText);
            }
        }

        public static SystemColor Desktop
        {
            get
            {
                return new(SystemColorKey.Desktop);
            }
        }

        public static SystemColor GradientActiveCaption
        {
            get
            {
                return new(SystemColorKey.GradientActiveCaption);
            }
        }

        public static SystemColor GradientInactiveCaption
        {
            get
            {
                return new(SystemColorKey.GradientInactiveCaption);
            }
        }

        public static SystemColor GrayText
        {
            get
            {
                return new(SystemColorKey.GrayText);
            }
        }

        public static SystemColor Highlight
        {
            get
            {
                return new(SystemColorKey.Highlight);
            }
        }

        public static SystemColor HighlightText
        {
            get
            {
                return new(SystemColorKey.HighlightText);
            }
        }

        public static SystemColor HotTrack
        {
            get
            {
                return new(SystemColorKey.HotTrack);
            }
        }

        public static SystemColor InactiveBorder
        {
            get
            {
                return new(SystemColorKey.InactiveBorder);
            }
        }

        public static SystemColor InactiveCaption
        {
            get
            {
                return new(SystemColorKey.InactiveCaption);
            }
        }

        public static SystemColor InactiveCaptionText
        {
            get
            {
                return new(SystemColorKey.InactiveCaptionText);
            }
        }

        public static SystemColor Info
        {
            get
            {
                return new(SystemColorKey.Info);
            }
        }

        public static SystemColor InfoText
        {
            get
            {
                return new(SystemColorKey.InfoText);
            }
        }

        public static SystemColor Menu
        {
            get
            {
                return new(SystemColorKey.Menu);
            }
        }

        /// <summary>
        /// MenuBar and MenuHighlight are separate keys from Menu, so each returns a different
        /// SystemColor.
        /// </summary>
        public static SystemColor MenuBar
        {
            get
            {
                return new(SystemColorKey.MenuBar);
            }
        }

        public static SystemColor MenuHighlight
        {
            get
            {
                return new(SystemColorKey.MenuHighlight);
            }
        }

        public static SystemColor MenuText
        {
            get
            {
                return new(SystemColorKey.MenuText);
            }
        }

        public static SystemColor ScrollBar
        {
            get
            {
                return new(SystemColorKey.ScrollBar);
            }
        }

        public static SystemColor Window
        {
            get
            {
                // Window, WindowFrame and WindowText each map to their own key; none is derived
                // from another here.
                return new(SystemColorKey.Window);
            }
        }

        public static SystemColor WindowFrame
        {
            get
            {
                return new(SystemColorKey.WindowFrame);
            }
        }

        public static SystemColor WindowText
        {
            get
            {
                return new(SystemColorKey.WindowText);
            }
        }
    }
}
