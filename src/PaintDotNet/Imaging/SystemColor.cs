/*
 * A value type naming a system UI color by key. Its color is resolved through GetColor on every
 * access or conversion, mapping each key to the same-named System.Drawing.SystemColors property.
 * Equality, hashing and ToString all work from the key. The key is the only state, so two values
 * are equal exactly when their keys match.
 */
using System;
using System.Drawing;

namespace PaintDotNet.Imaging
{
    internal struct SystemColor
        : IEquatable<SystemColor>
    {
        /// <summary>
        /// No color is cached in the struct; Color and each implicit conversion call GetColor again
        /// with this key.
        /// </summary>
        private SystemColorKey key;
        internal SystemColorKey Key => this.key;

        public ColorBgra32 Color => GetColor(this.key);

        /// <summary>
        /// Goes through ColorBgra32 first and then casts, so this conversion and the Color
        /// conversion below both start from the same 32-bit value.
        /// </summary>
        public static implicit operator ColorRgba128Float(SystemColor systemColor) => (ColorRgba128Float)GetColor(systemColor.key);
        public static implicit operator ColorBgra32(SystemColor systemColor) => GetColor(systemColor.key);
        public static implicit operator Color(SystemColor systemColor) => (Color)GetColor(systemColor.key);

        internal SystemColor(SystemColorKey key)
        {
            this.key = key;
        }

        public override bool Equals(object? obj)
        {
            // Object equality is delegated to a helper, while the typed Equals below compares keys
            // only.
            return EquatableUtil.Equals<SystemColor, object>(this, obj);
        }

        public bool Equals(SystemColor other)
        {
            // Compares keys, not colors, so two different keys stay unequal even when the system
            // gives them the same color.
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
            // The hash is the enum value itself, which is consistent with equality by key.
            return (int)this.key;
        }

        public override string ToString()
        {
            // Formats the resolved color followed by the key in parentheses; for the Window key,
            // the text ends in "(Window)".
            return $"{(ColorBgra)GetColor(this.key)} ({this.key})";
        }

        /// <summary>
        /// Each listed key is read from the System.Drawing.SystemColors property of the same name
        /// and converted to ColorBgra32.
        /// </summary>
        internal static ColorBgra32 GetColor(SystemColorKey systemColor)
        {
            switch (systemColor)
            {
                case SystemColorKey.ActiveBorder:
                    return (ColorBgra32)global::System.Drawing.SystemColors.ActiveBorder;

                case SystemColorKey.ActiveCaption:
                    return (ColorBgra32)global::System.Drawing.SystemColors.ActiveCaption;

                case SystemColorKey.ActiveCaptionText:
                    return (ColorBgra32)global::System.Drawing.SystemColors.ActiveCaptionText;

                case SystemColorKey.AppWorkspace:
                    return (ColorBgra32)global::System.Drawing.SystemColors.AppWorkspace;

                case SystemColorKey.Control:
                    return (ColorBgra32)global::System.Drawing.SystemColors.Control;

                case SystemColorKey.ControlDark:
                    return (ColorBgra32)global::System.Drawing.SystemColors.ControlDark;

                case SystemColorKey.ControlDarkDark:
                    return (ColorBgra32)global::System.Drawing.SystemColors.ControlDarkDark;

                case SystemColorKey.ControlLight:
                    return (ColorBgra32)global::System.Drawing.SystemColors.ControlLight;

                case SystemColorKey.ControlLightLight:
                    return (ColorBgra32)global::System.Drawing.SystemColors.ControlLightLight;

                case SystemColorKey.ControlText:
                    return (ColorBgra32)global::System.Drawing.SystemColors.ControlText;

                case SystemColorKey.Desktop:
                    return (ColorBgra32)global::System.Drawing.SystemColors.Desktop;

                case SystemColorKey.GradientActiveCaption:
                    return (ColorBgra32)global::System.Drawing.SystemColors.GradientActiveCaption;

                case SystemColorKey.GradientInactiveCaption:
                    return (ColorBgra32)global::System.Drawing.SystemColors.GradientInactiveCaption;

                case SystemColorKey.GrayText:
                    return (ColorBgra32)global::System.Drawing.SystemColors.GrayText;

                case SystemColorKey.Highlight:
                    return (ColorBgra32)global::System.Drawing.SystemColors.Highlight;

                case SystemColorKey.HighlightText:
                    return (ColorBgra32)global::System.Drawing.SystemColors.HighlightText;

                case SystemColorKey.HotTrack:
                    return (ColorBgra32)global::System.Drawing.SystemColors.HotTrack;

                case SystemColorKey.InactiveBorder:
                    return (ColorBgra32)global::System.Drawing.SystemColors.InactiveBorder;

                case SystemColorKey.InactiveCaption:
                    return (ColorBgra32)global::System.Drawing.SystemColors.InactiveCaption;

                case SystemColorKey.InactiveCaptionText:
                    return (ColorBgra32)global::System.Drawing.SystemColors.InactiveCaptionText;

                case SystemColorKey.Info:
                    return (ColorBgra32)global::System.Drawing.SystemColors.Info;

                case SystemColorKey.InfoText:
                    return (ColorBgra32)global::System.Drawing.SystemColors.InfoText;

                case SystemColorKey.Menu:
                    return (ColorBgra32)global::System.Drawing.SystemColors.Menu;

                case SystemColorKey.MenuBar:
                    return (ColorBgra32)global::System.Drawing.SystemColors.MenuBar;

                case SystemColorKey.MenuHighlight:
                    return (ColorBgra32)global::System.Drawing.SystemColors.MenuHighlight;

                case SystemColorKey.MenuText:
                    return (ColorBgra32)global::System.Drawing.SystemColors.MenuText;

                case SystemColorKey.ScrollBar:
                    return (ColorBgra32)global::System.Drawing.SystemColors.ScrollBar;

                case SystemColorKey.Window:
                    return (ColorBgra32)global::System.Drawing.SystemColors.Window;

                case SystemColorKey.WindowFrame:
                    return (ColorBgra32)global::System.Drawing.SystemColors.WindowFrame;

                case SystemColorKey.WindowText:
                    return (ColorBgra32)global::System.Drawing.SystemColors.WindowText;

                default:
                    // Any key not listed above, including an enum value cast from an undefined
                    // integer, throws instead of returning a color.
                    throw ExceptionUtil.InvalidEnumArgumentException(systemColor, nameof(systemColor));
            }
        }
    }
}
