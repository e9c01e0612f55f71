/*
 * Right-aligned numeric spin box that selects all its text when focus enters, and when focus
 * leaves after a user edit it parses the typed text before the base leave handling runs.
 */
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnNumericUpDown
        : PdnNumericSpin
    {
        public PdnNumericUpDown()
        {
            TextAlign = HorizontalAlignment.Right;
        }

        protected override void OnEnter(EventArgs e)
        {
            Select(0, Text.Length);
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (UserEdit)
            {
                ParseEditText();
            }

            base.OnLeave(e);
        }
    }
}
