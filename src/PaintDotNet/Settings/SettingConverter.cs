using System;
using System.ComponentModel;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// Turns a setting's value into the text kept in storage, and back.
    /// </summary>
    internal abstract class SettingConverter
    {
        private protected SettingConverter()
        {
        }

        /// <summary>
        /// Throws (FormatException, OverflowException...) when the text is not a valid value.
        /// </summary>
        public object? ConvertFromStorage(Type valueType, string storageValue)
        {
            ArgumentNullException.ThrowIfNull(valueType);
            ArgumentNullException.ThrowIfNull(storageValue);
            return OnConvertFromStorageUntyped(valueType, storageValue);
        }

        public string ConvertToStorage(Type valueType, object? value)
        {
            ArgumentNullException.ThrowIfNull(valueType);
            return OnConvertToStorageUntyped(valueType, value);
        }

        private protected abstract object? OnConvertFromStorageUntyped(Type valueType, string storageValue);

        private protected abstract string OnConvertToStorageUntyped(Type valueType, object? value);
    }

    /// <summary>
    /// A converter for values of type T. By default the text is made and read by the type
    /// converter of T in the invariant culture.
    /// </summary>
    internal abstract class SettingConverter<T>
        : SettingConverter
    {
        protected SettingConverter()
        {
        }

        private protected sealed override object? OnConvertFromStorageUntyped(Type valueType, string storageValue)
        {
            return OnConvertFromStorage(valueType, storageValue);
        }

        private protected sealed override string OnConvertToStorageUntyped(Type valueType, object? value)
        {
            return OnConvertToStorage(valueType, (T)value!);
        }

        protected virtual T OnConvertFromStorage(Type valueType, string storageValue)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(valueType);
            return (T)converter.ConvertFromInvariantString(storageValue)!;
        }

        protected virtual string OnConvertToStorage(Type valueType, T value)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(valueType);
            return converter.ConvertToInvariantString(value) ?? string.Empty;
        }
    }
}
