/*
 * Stores a CultureInfo setting as its culture name and rebuilds it with new CultureInfo, through
 * the single shared Instance.
 */
using System;
using System.Globalization;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class CultureInfoSettingConverter
        : SettingConverter<CultureInfo>
    {
        private CultureInfoSettingConverter()
        {
        }

        /// <summary>
        /// A name that .NET does not recognize throws CultureNotFoundException.
        /// </summary>
        protected override CultureInfo OnConvertFromStorage(Type valueType, string storageValue) => new CultureInfo(storageValue);

        protected override string OnConvertToStorage(Type valueType, CultureInfo value) => value.Name;

        internal static readonly CultureInfoSettingConverter Instance = new CultureInfoSettingConverter();
    }
}
