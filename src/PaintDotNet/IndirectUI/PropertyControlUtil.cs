using PaintDotNet.Controls;
using System;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The functions that the property controls share: the track bar scale, range and value, the
    /// up-down box, and an angle fitted into a range.
    /// </summary>
    internal static class PropertyControlUtil
    {
        /// <summary>
        /// The factor that turns a value into track bar steps of 10^-decimalPlaces.
        /// </summary>
        internal static decimal SliderScale(int decimalPlaces)
        {
            decimal scale = 1;
            for (int i = 0; i < decimalPlaces; ++i)
            {
                scale *= 10;
            }

            return scale;
        }

        internal static int ScaleToInt32(decimal value, decimal scale)
        {
            return (int)Math.Clamp(Math.Round((double)value * (double)scale), int.MinValue, int.MaxValue);
        }

        /// <summary>
        /// Sets a track bar's range to [min, max] and its steps, each in steps of 1 / scale.
        /// </summary>
        internal static void SetSliderRange(TrackBar slider, decimal min, decimal max, double smallChange, double largeChange, decimal scale)
        {
            slider.Minimum = ScaleToInt32(min, scale);
            slider.Maximum = ScaleToInt32(max, scale);
            slider.SmallChange = Math.Max(1, ScaleToInt32((decimal)smallChange, scale));
            slider.LargeChange = Math.Max(1, ScaleToInt32((decimal)largeChange, scale));
        }

        /// <summary>
        /// Shows a value on a track bar and its up-down box, each held within its range.
        /// </summary>
        internal static void ShowSliderValue(TrackBar slider, NumericUpDown upDown, decimal value, decimal scale)
        {
            slider.Value = Math.Clamp(ScaleToInt32(value, scale), slider.Minimum, slider.Maximum);
            upDown.Value = Math.Clamp(value, upDown.Minimum, upDown.Maximum);
        }

        /// <summary>
        /// An up-down box over [min, max] (held within what a decimal holds).
        /// </summary>
        internal static PdnNumericUpDown CreateUpDown(string name, double min, double max, int decimalPlaces, double increment)
        {
            return new PdnNumericUpDown
            {
                Name = name,
                TextAlign = HorizontalAlignment.Right,
                DecimalPlaces = decimalPlaces,
                Minimum = (decimal)Math.Clamp(min, -1e28, 1e28),
                Maximum = (decimal)Math.Clamp(max, -1e28, 1e28),
                Increment = (decimal)increment,
            };
        }

        /// <summary>
        /// An angle in degrees brought into [min, max] by whole turns where it can be, else held
        /// at the nearer end.
        /// </summary>
        internal static double FitAngleToRange(double degrees, double min, double max)
        {
            while (degrees < min && degrees + 360.0 <= max)
            {
                degrees += 360.0;
            }

            while (degrees > max && degrees - 360.0 >= min)
            {
                degrees -= 360.0;
            }

            return Math.Clamp(degrees, min, max);
        }
    }
}
