/*
 * Stores a bool setting as text and reads it back, through the single shared Instance.
 */
using System;
using System.Globalization;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class BooleanSettingConverter
        : SettingConverter<bool>
    {
        private BooleanSettingConverter()
        {
        }

        /// <summary>
        /// bool.Parse accepts "True" or "False" in any letter case, with surrounding whitespace,
        /// and throws FormatException for anything else.
        /// </summary>
        protected override bool OnConvertFromStorage(Type valueType, string storageValue) => bool.Parse(storageValue);

        protected override string OnConvertToStorage(Type valueType, bool value) => value.ToString(CultureInfo.InvariantCulture);

        internal static readonly BooleanSettingConverter Instance = new BooleanSettingConverter();
    }
}
