using Newtonsoft.Json;

namespace PaintDotNet
{
    /// <summary>
    /// The files that write JSON, some of which do not import PaintDotNet.Json, call this as one
    /// step for a name and its value.
    /// </summary>
    internal static class JsonWriterExtensions
    {
        /// <summary>
        /// Writes a property: its name, then its value (a primitive, a string, or null).
        /// </summary>
        public static void WriteProperty<T>(this JsonWriter writer, string name, T value)
        {
            writer.WritePropertyName(name);
            writer.WriteValue(value);
        }
    }
}
