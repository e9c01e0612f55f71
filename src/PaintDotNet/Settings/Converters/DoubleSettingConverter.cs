/*
 * Stores a double setting as invariant-culture text, so the decimal separator does not depend on
 * the user's locale.
 */
using System;
using System.Globalization;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class DoubleSettingConverter
        : SettingConverter<double>
    {
        private DoubleSettingConverter()
        {
        }

        protected override double OnConvertFromStorage(Type valueType, string storageValue) =>
            double.Parse(storageValue, CultureInfo.InvariantCulture);

        /// <summary>
        /// G17 writes enough digits that parsing the text gives back the same double.
        /// </summary>
        protected override string OnConvertToStorage(Type valueType, double value) => value.ToString("G17", CultureInfo.InvariantCulture);

        internal static readonly DoubleSettingConverter Instance = new DoubleSettingConverter();
    }
}
