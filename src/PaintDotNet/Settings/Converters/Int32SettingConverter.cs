/*
 * Stores an int setting as invariant-culture decimal text and parses it back, through the single
 * shared Instance.
 */
using System;
using System.Globalization;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class Int32SettingConverter
        : SettingConverter<int>
    {
        private Int32SettingConverter()
        {
        }

        /// <summary>
        /// Text outside the int range throws OverflowException, and non-numeric text throws
        /// FormatException.
        /// </summary>
        protected override int OnConvertFromStorage(Type valueType, string storageValue) => int.Parse(storageValue, CultureInfo.InvariantCulture);

        protected override string OnConvertToStorage(Type valueType, int value) => value.ToString(CultureInfo.InvariantCulture);

        internal static readonly Int32SettingConverter Instance = new Int32SettingConverter();
    }
}
