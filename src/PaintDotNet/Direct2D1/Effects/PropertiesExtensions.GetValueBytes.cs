using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PropertiesExtensions
    {
        /// <summary>
        /// The value's raw bytes, read with the property's own type; GetValue gives these for the
        /// Bytes and Blob types.
        /// </summary>
        public static unsafe byte[] GetValueBytes(this IProperties properties, int index)
        {
            int valueSize = properties.GetValueSize(index);
            if (valueSize == 0)
            {
                return Array.Empty<byte>();
            }

            PropertyType type = properties.GetPropertyType(index);
            byte[] bytes = new byte[valueSize];
            fixed (byte* pBytes = bytes)
            {
                properties.UnsafeGetValue(index, type, pBytes, valueSize);
            }

            return bytes;
        }
    }
}
