/*
 * Provides one shared converter instance for each type T that implements IJsonSerializable<T>.
 */
using PaintDotNet.Json;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class JsonSerializedSettingConverter<T>
        : SettingConverter<T>
        where T : IJsonSerializable<T>
    {
        private JsonSerializedSettingConverter()
        {
        }

        /// <summary>
        /// Each closed generic type gets its own static Instance.
        /// </summary>
        internal static readonly JsonSerializedSettingConverter<T> Instance = new JsonSerializedSettingConverter<T>();
    }
}
