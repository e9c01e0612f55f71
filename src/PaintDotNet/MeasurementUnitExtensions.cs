/*
 * Maps a measurement unit to its abbreviation text, read from localized resources for inches and
 * centimeters.
 */
using System.Text;
using PaintDotNet.Resources;

namespace PaintDotNet
{
    internal static partial class MeasurementUnitExtensions
    {
        public static string GetAbbreviation(this MeasurementUnit units)
        {
            // Pixel and any other value, including an out-of-range cast, fall through to an empty
            // string rather than throwing.
            return units switch
            {
                MeasurementUnit.Pixel => string.Empty,
                MeasurementUnit.Inch => PdnResources.GetString("MeasurementUnit.Inch.Abbreviation"),
                MeasurementUnit.Centimeter => PdnResources.GetString("MeasurementUnit.Centimeter.Abbreviation"),
                _ => string.Empty,
            };
        }
    }
}
