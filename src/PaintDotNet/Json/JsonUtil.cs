using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PaintDotNet.Json
{
    internal static class JsonUtil
    {
        /// <summary>
        /// Reads a file that holds one JSON object. Errors (missing file, invalid JSON, a value that
        /// is not an object) are thrown to the caller.
        /// </summary>
        public static JObject LoadJsonFromFile(string filePath)
        {
            using StreamReader streamReader = File.OpenText(filePath);
            using JsonTextReader jsonReader = new JsonTextReader(streamReader);
            return JObject.Load(jsonReader);
        }
    }
}
