/*
 * Lays out one settings section as a control. On each layout pass it sets its own client height to
 * the lowest bottom edge among its children plus a DPI-scaled gap, and keeps its current width.
 */
using PaintDotNet.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PaintDotNet.Settings.UI
{
    internal class SettingsDialogPage
        : Control
    {
        private readonly SettingsDialogSection section;
        public SettingsDialogPage(SettingsDialogSection section)
        {
            this.section = section.IsNotNull(nameof(section));
        }

        public SettingsDialogSection Section => this.section;

        public int PanelHeight { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The 8-DIP gap is converted with the current UI scale factor, so the margin stays
            // visually the same on high-DPI displays.
            var edgeGap = UIScaleFactor.Current.ConvertDipsToPixelsInt(8);

            if (this.Controls.Count > 0)
            { 
                // For example, children ending at 100 and 140 pixels with an 8-pixel gap give a
                // height of 148.
                int controlsHeight = this.Controls.Cast<Control>().Max(c => c.Bottom);
                var height = controlsHeight + edgeGap;

                this.ClientSize = new Size(this.ClientSize.Width, height);
            }
            else
            {
                // A page with no children gets a fixed height of 16 pixels.
                this.ClientSize = new Size(this.ClientSize.Width, 16);
            }

            base.OnLayout(levent);
        }
    }
}
