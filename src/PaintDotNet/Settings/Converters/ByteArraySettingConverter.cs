/*
 * Stores a byte array setting as a Base64 string and decodes it back, through the single shared
 * Instance.
 */
using System;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class ByteArraySettingConverter
        : SettingConverter<byte[]>
    {
        private ByteArraySettingConverter()
        {
        }

        /// <summary>
        /// Text that is not valid Base64 throws FormatException.
        /// </summary>
        protected override byte[] OnConvertFromStorage(Type valueType, string storageValue) => Convert.FromBase64String(storageValue);

        protected override string OnConvertToStorage(Type valueType, byte[] value) => Convert.ToBase64String(value);

        internal static readonly ByteArraySettingConverter Instance = new ByteArraySettingConverter();
    }
}
