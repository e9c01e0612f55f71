/*
 * Returns the localized abbreviation for a measurement unit. Centimeters and inches read resource
 * strings, while pixels and any unlisted unit get an empty string.
 */
using PaintDotNet.Resources;

namespace PaintDotNet
{
    internal static class MeasurementUnitExtensions
    {
        public static string GetAbbreviation(this MeasurementUnit units)
        {
            string strAbbreviation = units switch
            {
                MeasurementUnit.Pixel => string.Empty,
                MeasurementUnit.Centimeter => PdnResources.GetString("MeasurementUnit.Centimeter.Abbreviation"),
                MeasurementUnit.Inch => PdnResources.GetString("MeasurementUnit.Inch.Abbreviation"),
                _ => string.Empty,
            };

            return strAbbreviation;
        }
    }
}
