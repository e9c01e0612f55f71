/*
 * A double-buffered ListView whose ForeColor and BackColor follow the effective theme until set
 * explicitly, and which forwards handle creation and theme-change notifications to a dark-theme
 * handler that uses this control as its host.
 */
using PaintDotNet.VisualStyling;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnListView
        : ListView
        , IOnThemeConfigChanged
        , IUxDarkThemeHandlerHost
    {
        private readonly UxDarkThemeHandler darkThemeHandler;

        /// <summary>
        /// While false, the matching getter returns a theme-derived color; the setter sets the flag
        /// and the Reset method clears it.
        /// </summary>
        private bool isForeColorSet = false;
        private bool isBackColorSet = false;

        public PdnListView()
        {
            this.darkThemeHandler = new(this);
            this.DoubleBuffered = true;
        }

        public override Color ForeColor
        {
            get
            {
                if (!this.isForeColorSet)
                {
                    // The Dark theme gives AeroColors.FormTextColor and every other theme
                    // SystemColors.WindowText.
                    switch (ThemeConfig.EffectiveTheme)
                    {
                        default:
                            return SystemColors.WindowText;
                        case PdnTheme.Dark:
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

        public override void ResetForeColor()
        {
            base.ResetForeColor();
            this.isForeColorSet = false;
        }

        public override Color BackColor
        {
            get
            {
                if (!this.isBackColorSet)
                {
                    // The Dark theme gives AeroColors.ContentBackColor and every other theme
                    // SystemColors.Window.
                    switch (ThemeConfig.EffectiveTheme)
                    {
                        default:
                            return SystemColors.Window;
                        case PdnTheme.Dark:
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

        protected override void OnHandleCreated(
            EventArgs e)
        {
            base.OnHandleCreated(e);
            // Runs after the base call, so the handle exists when the handler is told.
            this.darkThemeHandler.RelayAfterHandleCreated();
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            this.darkThemeHandler.RelayThemeConfigChanged();
        }

        bool IUxDarkThemeHandlerHost.IsHandleCreated => this.IsHandleCreated;
    }
}
