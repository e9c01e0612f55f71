/*
 * Reads an SrgbColor setting from hexadecimal text, with or without a leading '#', keeping only
 * the low 24 bits, and writes it back as bare hexadecimal through ColorBgr24.
 */
using System;
using System.Globalization;
using PaintDotNet.Imaging;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class SrgbColorSettingConverter
        : SettingConverter<SrgbColor>
    {
        private SrgbColorSettingConverter()
        {
        }

        protected override SrgbColor OnConvertFromStorage(Type valueType, string storageValue)
        {
            string value = storageValue.Trim();

            if (value.Length > 0 && value[0] == '#')
            {
                value = value.Substring(1);
            }

            const NumberStyles numberStyles = NumberStyles.HexNumber;

            // The 0xffffff mask drops any top byte, so "FF123456" loads as 0x123456.
            return (SrgbColor)ColorBgr24.FromInt24((int)UInt32.Parse(value, numberStyles, CultureInfo.InvariantCulture) & 0xffffff);
        }

        protected override string OnConvertToStorage(Type valueType, SrgbColor value) => 
            ((ColorBgr24)value).Bgr.ToString("X", CultureInfo.InvariantCulture);

        internal static readonly SrgbColorSettingConverter Instance = new SrgbColorSettingConverter();
    }
}
