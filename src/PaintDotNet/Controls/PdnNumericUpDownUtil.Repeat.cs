/*
 * Helpers that read, check and set the numeric value and text of a PdnNumericUpDown. Two methods
 * compare Value with Minimum and Maximum, two writes to Value happen only when the new value
 * differs, and two methods read Text, one as an Int32 range check and one as a parse into a double
 * whose format depends on DecimalPlaces.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal static class PdnNumericUpDownUtil
    {
        /// <summary>
        /// Clamps Value into Minimum..Maximum: with a range of 0..100, a Value of 120 becomes 100
        /// and a Value of -5 becomes 0.
        /// </summary>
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

        /// <summary>
        /// The bounds are cast from decimal to int, which truncates toward zero, so a Maximum of
        /// 10.7 accepts text up to 10; a bound outside the Int32 range makes the cast throw
        /// OverflowException.
        /// </summary>
        public static bool CheckTextAsInt32Value(PdnNumericUpDown upDown)
        {
            if (Int32.TryParse(upDown.Text, out int value) &&
                value <= (int)upDown.Maximum &&
                value >= (int)upDown.Minimum)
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
        /// Tries to parse the value from the text box.
        /// </summary>
        /// <remarks>
        /// If the string cannot be parsed, then return false.
        /// </remarks>
        /// <returns>True on success, false on failure.</returns>
        public static bool GetValueFromText(PdnNumericUpDown nud, out double val)
        {
            // Empty text counts as a failed parse and yields 0.
            if (nud.Text.Length == 0)
            {
                val = 0.0;
                return false;
            }

            try
            {
                // With no decimal places the text must parse as an integer, so "2.5" fails;
                // otherwise the current culture's separators apply.
                if (nud.DecimalPlaces == 0)
                {
                    val = int.Parse(nud.Text, CultureInfo.CurrentCulture);
                }
                else
                {
                    val = double.Parse(nud.Text, CultureInfo.CurrentCulture);
                }
            }
            catch (Exception ex)
            {
                // Critical exceptions are rethrown; any other parse error, such as bad format or
                // overflow, gives false and 0.
                if (ex.IsCriticalException())
                {
                    throw;
                }

                val = 0.0;
                return false;
            }

            return true;
        }
    }
}
