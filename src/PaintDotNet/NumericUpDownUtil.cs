/*
 * Helpers that clamp, check and read the value of a WinForms NumericUpDown, working either from
 * its Value or straight from its typed Text; the class is marked obsolete as an error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace PaintDotNet
{
    /// <summary>
    /// Use the PdnNumericUpDown control and PdnNumericUpDownUtil instead
    /// </summary>
    [Obsolete("Use the PdnNumericUpDown control and PdnNumericUpDownUtil instead", true)]
    internal static class NumericUpDownUtil
    {
        public static void ClipValueInPlace(NumericUpDown upDown)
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

        public static bool CheckTextAsInt32Value(NumericUpDown upDown)
        {
            int intVal;

            // Minimum and Maximum are truncated to int, so with Maximum 10.9 the text "10" passes
            // and "11" fails; text with a decimal point fails TryParse.
            if (int.TryParse(upDown.Text, out intVal) && intVal <= (int)upDown.Maximum && intVal >= (int)upDown.Minimum)
            {
                return true;
            }

            return false;
        }

        public static void SetValueIfDifferent(NumericUpDown upDown, decimal newValue)
        {
            // Value is assigned only when it actually differs from the new value.
            if (upDown.Value != newValue)
            {
                upDown.Value = newValue;
            }
        }

        public static void SetValueIfDifferent(NumericUpDown upDown, int newValue)
        {
            // Every int converts to decimal exactly, so the comparison in the decimal overload is
            // unaffected.
            SetValueIfDifferent(upDown, (decimal)newValue);
        }

        public static bool GetValueFromText(NumericUpDown nud, out double val)
        {
            if (nud.Text == String.Empty)
            {
                val = 0;
                return false;
            }

            try
            {
                // With no decimal places the text must be a whole number, so "2.5" throws here and
                // the method reports false.
                if (nud.DecimalPlaces == 0)
                {
                    val = Int32.Parse(nud.Text);
                }
                else
                {
                    val = Double.Parse(nud.Text);
                }
            }

            catch (Exception ex)
            {
                // Critical exceptions propagate; other parse failures such as bad format or
                // overflow give false with val 0.
                if (ExceptionUtil.IsCriticalException(ex))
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
