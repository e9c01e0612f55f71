using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PaintDotNet.Json
{
    /// <summary>
    /// An object that writes itself as JSON and that its type can read back from a JSON object.
    /// </summary>
    public interface IJsonSerializable
    {
        /// <summary>
        /// Reads an instance of the implementing type from <paramref name="jsonObject"/>.
        /// </summary>
        static abstract object Deserialize(JObject jsonObject);

        /// <summary>
        /// Writes this object as one JSON value.
        /// </summary>
        void Serialize(JsonWriter writer);
    }

    /// <summary>
    /// <see cref="IJsonSerializable"/> with a typed <see cref="Deserialize"/>.
    /// </summary>
    public interface IJsonSerializable<TSelf>
        : IJsonSerializable
        where TSelf : IJsonSerializable<TSelf>
    {
        new static abstract TSelf Deserialize(JObject jsonObject);
    }
}
