/*
 * Stores any serializable object as settings text by binary-serializing it and Base64-encoding the
 * bytes; reading reverses both steps. The converter holds no state, so the shared Instance can be
 * reused.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class SerializableObjectSettingConverter
        : SettingConverter<object>
    {
        internal static readonly SerializableObjectSettingConverter Instance = new SerializableObjectSettingConverter();

        public SerializableObjectSettingConverter()
        {
        }

        protected override object OnConvertFromStorage(Type valueType, string storageValue)
        {
            // Text that is not valid Base64 throws FormatException here.
            byte[] bytes = Convert.FromBase64String(storageValue);

            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The stream itself determines the returned object's type; valueType is never
                // consulted.
                return formatter.Deserialize(stream);
            }
        }

        protected override string OnConvertToStorage(Type valueType, object value)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, value);
                // ToArray returns only the written bytes, not the stream's spare buffer capacity.
                byte[] bytes = stream.ToArray();
                return Convert.ToBase64String(bytes);
            }
        }
    }
}
