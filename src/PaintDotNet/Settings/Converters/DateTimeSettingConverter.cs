using System;
using System.Globalization;

namespace PaintDotNet.Settings.Converters
{
    /// <summary>
    /// A date and time kept in the round-trip ("o") format, so the kind (UTC, local) survives.
    /// </summary>
    internal sealed class DateTimeSettingConverter
        : SettingConverter<DateTime>
    {
        private DateTimeSettingConverter()
        {
        }

        protected override DateTime OnConvertFromStorage(Type valueType, string storageValue)
        {
            return DateTime.Parse(storageValue, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        protected override string OnConvertToStorage(Type valueType, DateTime value) => value.ToString("o", CultureInfo.InvariantCulture);

        internal static readonly DateTimeSettingConverter Instance = new DateTimeSettingConverter();
    }
}
