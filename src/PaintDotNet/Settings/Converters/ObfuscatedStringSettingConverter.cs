using System;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class ObfuscatedStringSettingConverter
        : SettingConverter<string>
    {
        private ObfuscatedStringSettingConverter()
        {
        }

        /// <summary>
        /// Reading expects text that OnConvertToStorage wrote, so the two calls must stay paired.
        /// </summary>
        protected override string OnConvertFromStorage(Type valueType, string storageValue) => ObfuscatedString.Deobfuscate(storageValue);

        protected override string OnConvertToStorage(Type valueType, string value) => ObfuscatedString.Obfuscate(value);

        internal static readonly ObfuscatedStringSettingConverter Instance = new ObfuscatedStringSettingConverter();
    }
}
