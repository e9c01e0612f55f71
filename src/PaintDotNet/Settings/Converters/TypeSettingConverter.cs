/*
 * Stores a Type setting as its assembly-qualified name and resolves it again with Type.GetType,
 * through the shared Instance.
 */
using System;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class TypeSettingConverter
        : SettingConverter<Type>
    {
        public TypeSettingConverter()
        {
        }

        protected override Type OnConvertFromStorage(Type valueType, string storageValue) => 
            Type.GetType(storageValue, throwOnError: true).NotNull();

        protected override string OnConvertToStorage(Type valueType, Type value) => value.AssemblyQualifiedName.NotNull();

        internal static readonly TypeSettingConverter Instance = new TypeSettingConverter();
    }
}
