/*
 * Stores a long setting as invariant-culture decimal text and parses it back, through the single
 * shared Instance.
 */
using System;
using System.Globalization;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class Int64SettingConverter
        : SettingConverter<long>
    {
        private Int64SettingConverter()
        {
        }

        protected override string OnConvertToStorage(Type valueType, long value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        protected override long OnConvertFromStorage(Type valueType, string storageValue)
        {
            // Text outside the long range throws OverflowException, and non-numeric text throws
            // FormatException.
            return long.Parse(storageValue, CultureInfo.InvariantCulture);
        }

        internal static readonly Int64SettingConverter Instance = new Int64SettingConverter();
    }
}
