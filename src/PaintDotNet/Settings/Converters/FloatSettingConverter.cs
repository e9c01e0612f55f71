/*
 * Stores a float setting as invariant-culture text, so the decimal separator does not depend on
 * the user's locale.
 */
using System;
using System.Globalization;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class FloatSettingConverter
        : SettingConverter<float>
    {
        private FloatSettingConverter()
        {
        }

        protected override float OnConvertFromStorage(Type valueType, string storageValue) =>
            float.Parse(storageValue, CultureInfo.InvariantCulture);

        /// <summary>
        /// G9 writes enough digits that parsing the text gives back the same float.
        /// </summary>
        protected override string OnConvertToStorage(Type valueType, float value) => value.ToString("G9", CultureInfo.InvariantCulture);

        internal static readonly FloatSettingConverter Instance = new FloatSettingConverter();
    }
}
