/*
 * Stores a setting value as text by binary-serializing it and Base64-encoding the bytes, then
 * reverses that on load. Loading uses a binder that accepts only the requested value type's full
 * name, while saving applies no such check.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class SerializableObjectSettingConverter
        : SettingConverter<object>
    {
        /// <summary>
        /// The converter keeps no state, so one shared instance can serve every setting.
        /// </summary>
        internal static readonly SerializableObjectSettingConverter Instance = new SerializableObjectSettingConverter();

        public SerializableObjectSettingConverter()
        {
        }

        protected override object OnConvertFromStorage(Type valueType, string storageValue)
        {
            // Malformed Base64 throws FormatException here, before any deserialization runs.
            byte[] bytes = Convert.FromBase64String(storageValue);

            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // This must be set before Deserialize so that type lookups go through the binder.
                formatter.Binder = new ValueTypeBinder(valueType);
                return formatter.Deserialize(stream);
            }
        }

        protected override string OnConvertToStorage(Type valueType, object value)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, value);
                // ToArray copies just the written bytes, not the stream's spare buffer capacity.
                byte[] bytes = stream.ToArray();
                return Convert.ToBase64String(bytes);
            }
        }

        /// <summary>
        /// Lets the stored text name only the setting's own value type; any other type is refused
        /// as an invalid value.
        /// </summary>
        private sealed class ValueTypeBinder
            : SerializationBinder
        {
            private readonly Type valueType;

            public ValueTypeBinder(Type valueType)
            {
                this.valueType = valueType;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the type name is compared, case-sensitively; assemblyName is ignored, so a
                // same-named type from another assembly still binds to valueType.
                return typeName == this.valueType.FullName
                    ? this.valueType
                    : throw new FormatException($"The stored value is of type '{typeName}', not '{this.valueType.FullName}'");
            }
        }
    }
}
