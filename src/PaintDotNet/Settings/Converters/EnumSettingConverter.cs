using System;

namespace PaintDotNet.Settings.Converters
{
    /// <summary>
    /// Any enum, kept as the value's name (flags as "A, B"). Reading also accepts the number.
    /// </summary>
    internal sealed class EnumSettingConverter
        : SettingConverter
    {
        private EnumSettingConverter()
        {
        }

        private protected override object? OnConvertFromStorageUntyped(Type valueType, string storageValue)
        {
            return Enum.Parse(valueType, storageValue, ignoreCase: true);
        }

        private protected override string OnConvertToStorageUntyped(Type valueType, object? value)
        {
            return Enum.Format(valueType, value!, "G");
        }

        internal static readonly EnumSettingConverter Instance = new EnumSettingConverter();
    }
}
