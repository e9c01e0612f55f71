/*
 * Represents a system UI color by key rather than by value. The struct stores only a
 * SystemColorKey, and every read through Color, an implicit conversion or ToString passes that key
 * to GetColor, which maps it to the matching System.Drawing.SystemColors entry and converts the
 * result to ColorBgra32. No color is stored, so each read gets whatever System.Drawing reports at
 * that moment. Equality and hashing use the key alone.
 */
using PaintDotNet.DrawingInterop;
using System;
using System.Diagnostics.CodeAnalysis;
using SD = System.Drawing;

namespace PaintDotNet.Imaging
{
    internal readonly struct SystemColor : IEquatable<SystemColor>
    {
        /// <summary>
        /// The only state, so two instances with the same key compare equal even if the color they
        /// resolve to changes between reads.
        /// </summary>
        private readonly SystemColorKey key;

        internal SystemColorKey Key => this.key;

        public ColorBgra32 Color => GetColor(this.key);

        /// <summary>
        /// Goes through ColorBgra32 first, so the float color carries only the 8-bit channel
        /// precision of the resolved value.
        /// </summary>
        public static implicit operator ColorRgba128Float(SystemColor systemColor)
        {
            return (ColorRgba128Float)GetColor(systemColor.key);
        }

        public static implicit operator ColorBgra32(SystemColor systemColor)
        {
            return GetColor(systemColor.key);
        }

        /// <summary>
        /// Round-trips through ColorBgra32 instead of returning the SD.SystemColors entry directly.
        /// </summary>
        public static implicit operator SD.Color(SystemColor systemColor)
        {
            return (SD.Color)GetColor(systemColor.key);
        }

        internal SystemColor(SystemColorKey key)
        {
            this.key = key;
        }

        public override bool Equals([NotNullWhen(true)] object? obj)
        {
            return this.EqualsT(obj);
        }

        public bool Equals(SystemColor other)
        {
            // Compares keys, not resolved colors, so no system color lookup happens here.
            return this.key == other.key;
        }

        public static bool operator ==(SystemColor x, SystemColor y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(SystemColor x, SystemColor y)
        {
            return !(x == y);
        }

        public override int GetHashCode()
        {
            // Uses the key's underlying integer as the hash, which agrees with Equals comparing
            // keys only.
            return (int)this.key;
        }

        public override string ToString()
        {
            // Shows the resolved color followed by the key name in parentheses.
            return $"{GetColor(this.key)} ({this.Key})";
        }

        /// <summary>
        /// Each of the thirty listed keys maps to the SD.SystemColors property of the same name,
        /// and the SD.Color result is converted to ColorBgra32 for the return type.
        /// </summary>
        internal static ColorBgra32 GetColor(SystemColorKey systemColor)
        {
            // Any value outside the listed keys, such as an undefined integer cast to the enum,
            // falls to the last arm and throws, with the parameter name passed in.
            return
                systemColor switch
                {
                    SystemColorKey.ActiveBorder => SD.SystemColors.ActiveBorder,
                    SystemColorKey.ActiveCaption => SD.SystemColors.ActiveCaption,
                    SystemColorKey.ActiveCaptionText => SD.SystemColors.ActiveCaptionText,
                    SystemColorKey.AppWorkspace => SD.SystemColors.AppWorkspace,
                    SystemColorKey.Control => SD.SystemColors.Control,
                    SystemColorKey.ControlDark => SD.SystemColors.ControlDark,
                    SystemColorKey.ControlDarkDark => SD.SystemColors.ControlDarkDark,
                    SystemColorKey.ControlLight => SD.SystemColors.ControlLight,
                    SystemColorKey.ControlLightLight => SD.SystemColors.ControlLightLight,
                    SystemColorKey.ControlText => SD.SystemColors.ControlText,
                    SystemColorKey.Desktop => SD.SystemColors.Desktop,
                    SystemColorKey.GradientActiveCaption => SD.SystemColors.GradientActiveCaption,
                    SystemColorKey.GradientInactiveCaption => SD.SystemColors.GradientInactiveCaption,
                    SystemColorKey.GrayText => SD.SystemColors.GrayText,
                    SystemColorKey.Highlight => SD.SystemColors.Highlight,
                    SystemColorKey.HighlightText => SD.SystemColors.HighlightText,
                    SystemColorKey.HotTrack => SD.SystemColors.HotTrack,
                    SystemColorKey.InactiveBorder => SD.SystemColors.InactiveBorder,
                    SystemColorKey.InactiveCaption => SD.SystemColors.InactiveCaption,
                    SystemColorKey.InactiveCaptionText => SD.SystemColors.InactiveCaptionText,
                    SystemColorKey.Info => SD.SystemColors.Info,
                    SystemColorKey.InfoText => SD.SystemColors.InfoText,
                    SystemColorKey.Menu => SD.SystemColors.Menu,
                    SystemColorKey.MenuBar => SD.SystemColors.MenuBar,
                    SystemColorKey.MenuHighlight => SD.SystemColors.MenuHighlight,
                    SystemColorKey.MenuText => SD.SystemColors.MenuText,
                    SystemColorKey.ScrollBar => SD.SystemColors.ScrollBar,
                    SystemColorKey.Window => SD.SystemColors.Window,
                    SystemColorKey.WindowFrame => SD.SystemColors.WindowFrame,
                    SystemColorKey.WindowText => SD.SystemColors.WindowText,
                    _ => throw systemColor.InvalidEnumArgumentException(nameof(systemColor))
                };
        }
    }
}
