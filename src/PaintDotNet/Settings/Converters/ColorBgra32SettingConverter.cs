/*
 * Reads a ColorBgra32 setting from hexadecimal text, with or without a leading '#', and writes it
 * back as bare hexadecimal; the single shared Instance does the work.
 */
using System;
using System.Globalization;
using PaintDotNet.Imaging;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class ColorBgra32SettingConverter
        : SettingConverter<ColorBgra32>
    {
        private ColorBgra32SettingConverter()
        {
        }

        protected override ColorBgra32 OnConvertFromStorage(Type valueType, string storageValue)
        {
            string value = storageValue.Trim();

            // The text is trimmed first, then at most one leading '#' is removed, so " #FF00FF00 "
            // becomes "FF00FF00" and parses as 0xFF00FF00.
            if (value.Length > 0 && value[0] == '#')
            {
                value = value.Substring(1);
            }

            const NumberStyles numberStyles = NumberStyles.HexNumber;

            return ColorBgra32.FromUInt32(UInt32.Parse(value, numberStyles, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// "X" writes no '#' and no leading zeros, and the hex parse above still reads that form
        /// back.
        /// </summary>
        protected override string OnConvertToStorage(Type valueType, ColorBgra32 value) => value.Bgra.ToString("X", CultureInfo.InvariantCulture);

        internal static readonly ColorBgra32SettingConverter Instance = new ColorBgra32SettingConverter();
    }
}
