using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// Sort of extends the <see cref="System.Windows.Forms.NumericUpDown"/> class.
    /// </summary>
    /// <remarks>
    /// Changes the alignment to be right by default.
    /// </remarks>
    internal class PdnNumericUpDown
        : PdnNumericSpin
    {
        /// <summary>
        /// Right alignment is set here so it becomes the default; a designer or caller can still
        /// override it afterwards.
        /// </summary>
        public PdnNumericUpDown()
        {
            TextAlign = HorizontalAlignment.Right;
        }

        protected override void OnEnter(EventArgs e)
        {
            // Selects the whole text on focus, so typing replaces the value rather than inserting
            // into it.
            Select(0, Text.Length);
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // Parses pending typed text before focus moves on, so Value reflects the edit when the
            // leave handlers run.
            if (UserEdit)
            {
                ParseEditText();
            }

            base.OnLeave(e);
        }
    }
}
