/*
 * A TextBox that follows the app theme. Handle creation and theme changes are passed on to a
 * UxDarkThemeHandler. The foreground and background colors fall back to theme-dependent defaults
 * until they are set explicitly.
 */
using PaintDotNet.VisualStyling;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnTextBox
        : TextBox,
          IUxDarkThemeHandlerHost,
          IOnThemeConfigChanged
    {
        private readonly UxDarkThemeHandler darkThemeHandler;
        private bool isForeColorSet;
        private bool isBackColorSet;

        public PdnTextBox()
        {
            this.darkThemeHandler = new UxDarkThemeHandler(this);
        }

        /// <summary>
        /// Until set, the getter returns WindowText, or the form text color under the dark theme,
        /// working it out on each read so theme changes show. Setting a value pins it.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                if (!this.isForeColorSet)
                {
                    if (ThemeConfig.EffectiveTheme != PdnTheme.Dark)
                    {
                        return SystemColors.WindowText;
                    }
                    else
                    {
                        return AeroColors.FormTextColor;
                    }
                }
                else
                {
                    return base.ForeColor;
                }
            }

            set
            {
                this.isForeColorSet = true;
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Clearing the flag after the base reset makes the getter return the theme default again.
        /// </summary>
        public override void ResetForeColor()
        {
            base.ResetForeColor();
            this.isForeColorSet = false;
        }

        /// <summary>
        /// This follows the same rule as ForeColor: Window, or the content background under the
        /// dark theme, until set explicitly.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                if (!this.isBackColorSet)
                {
                    if (ThemeConfig.EffectiveTheme != PdnTheme.Dark)
                    {
                        return SystemColors.Window;
                    }
                    else
                    {
                        return AeroColors.ContentBackColor;
                    }
                }
                else
                {
                    return base.BackColor;
                }
            }

            set
            {
                this.isBackColorSet = true;
                base.BackColor = value;
            }
        }

        public override void ResetBackColor()
        {
            base.ResetBackColor();
            this.isBackColorSet = false;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // The base call runs first so the handle exists before the handler acts on it.
            base.OnHandleCreated(e);
            this.darkThemeHandler.RelayAfterHandleCreated();
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            this.darkThemeHandler.RelayThemeConfigChanged();
        }

        bool IUxDarkThemeHandlerHost.IsHandleCreated => this.IsHandleCreated;
    }
}
