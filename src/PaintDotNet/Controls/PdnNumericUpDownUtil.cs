/*
 * Stateless helpers that act on the PdnNumericUpDown passed in. They clamp its Value into the
 * Minimum to Maximum range, check or parse its Text as a number, and assign Value only when it
 * differs from the current one.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal static class PdnNumericUpDownUtil
    {
        public static void ClipValueInPlace(PdnNumericUpDown upDown)
        {
            if (upDown.Value < upDown.Minimum)
            {
                upDown.Value = upDown.Minimum;
            }
            else if (upDown.Value > upDown.Maximum)
            {
                upDown.Value = upDown.Maximum;
            }
        }

        public static bool CheckTextAsInt32Value(PdnNumericUpDown upDown)
        {
            // The bounds are cast to int, which drops any fractional part, so a Maximum of 10.7
            // accepts text up to 10; text that is not a whole number fails.
            if (int.TryParse(upDown.Text, out int val) &&
                val <= (int)upDown.Maximum &&
                val >= (int)upDown.Minimum)
            {
                return true;
            }

            return false;
        }

        public static void SetValueIfDifferent(PdnNumericUpDown upDown, decimal newValue)
        {
            if (upDown.Value != newValue)
            {
                upDown.Value = newValue;
            }
        }

        public static void SetValueIfDifferent(PdnNumericUpDown upDown, int newValue)
        {
            SetValueIfDifferent(upDown, (decimal)newValue);
        }

        /// <summary>
        /// Returns false with val set to 0 for empty text or text that does not parse in the
        /// current culture. With zero decimal places the text must parse as an int, so "2.5" fails
        /// even though it is a valid double.
        /// </summary>
        public static bool GetValueFromText(PdnNumericUpDown nud, out double val)
        {
            if (nud.Text.Length == 0)
            {
                val = 0;
                return false;
            }

            try
            {
                if (nud.DecimalPlaces == 0)
                {
                    val = int.Parse(nud.Text, CultureInfo.CurrentCulture);
                }
                else
                {
                    val = double.Parse(nud.Text, CultureInfo.CurrentCulture);
                }
            }
            catch (Exception e)
            {
                // Critical exceptions are rethrown; any other parse failure, such as a format or
                // overflow error, is reported as false.
                if (ExceptionUtil.IsCriticalException(e))
                {
                    throw;
                }

                val = 0;
                return false;
            }

            return true;
        }
    }
}
