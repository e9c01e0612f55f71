/*
 * Passes a string setting through unchanged in both directions, through the single shared
 * Instance.
 */
using System;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class StringSettingConverter
        : SettingConverter<string>
    {
        private StringSettingConverter()
        {
        }

        protected override string OnConvertFromStorage(Type valueType, string storageValue) => storageValue;

        protected override string OnConvertToStorage(Type valueType, string value) => value;

        internal static readonly StringSettingConverter Instance = new StringSettingConverter();
    }
}
