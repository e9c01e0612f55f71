using System;
using System.Globalization;

namespace PaintDotNet.Settings.Converters
{
    /// <summary>
    /// A Boolean kept as a number: 1 for true, 0 for false. Reading takes any non-zero number as
    /// true, and also accepts "true" and "false".
    /// </summary>
    internal sealed class IntegerBooleanSettingConverter
        : SettingConverter<bool>
    {
        private IntegerBooleanSettingConverter()
        {
        }

        protected override bool OnConvertFromStorage(Type valueType, string storageValue)
        {
            if (int.TryParse(storageValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
            {
                return number != 0;
            }

            return bool.Parse(storageValue);
        }

        protected override string OnConvertToStorage(Type valueType, bool value) => value ? "1" : "0";

        internal static readonly IntegerBooleanSettingConverter Instance = new IntegerBooleanSettingConverter();
    }
}
