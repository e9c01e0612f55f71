using Newtonsoft.Json.Linq;
using PaintDotNet.Json;
using PaintDotNet.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.AppModel
{
    // Custom application configuration options, loaded from a JSON file that is bundled with the app.
    // If this is not supplied, or some of the options are not supplied, the Default options are used.
    internal readonly record struct AppConfiguration
    {
        /// <summary>
        /// Used for any option the JSON file leaves out. ToString also compares against these
        /// values.
        /// </summary>
        public static AppConfiguration Default { get; } = new()
        {
            EnablePortableMode = false,
            EnableWineMode = false,
        };

        public required bool EnablePortableMode { get; init; }
        public required bool EnableWineMode { get; init; }

        /// <summary>
        /// The relative or full path name of a font file on disk that will be loaded and used as a fallback font by
        /// DirectWrite when no other fonts match the request.
        /// </summary>
        public string? DWriteCoreFallbackFontFileName { get; init; }

        /// <summary>
        /// The family name of <see cref="DWriteCoreFallbackFontFileName"/>. If specified, DirectX will apply this to the
        /// font file specified by <see cref="DWriteCoreFallbackFontFileName"/>.
        /// </summary>
        public string? DWriteCoreFallbackFontFamilyName { get; init; }

        public const string FileName = "PaintDotNet.Configuration.json";

        /// <summary>
        /// Writes only the values that differ from Default, so Default itself turns into an empty
        /// JSON object.
        /// </summary>
        public override string ToString()
        {
            JObject json = new JObject();

            if (this.EnablePortableMode != Default.EnablePortableMode)
            {
                json.Add(nameof(EnablePortableMode), new JValue(this.EnablePortableMode));
            }

            if (this.EnableWineMode != Default.EnableWineMode)
            {
                json.Add(nameof(EnableWineMode), new JValue(this.EnableWineMode));
            }

            // The strings are compared by value. Default leaves both font names null, so any
            // non-null name is written.
            if (this.DWriteCoreFallbackFontFileName != Default.DWriteCoreFallbackFontFileName)
            {
                json.Add(nameof(DWriteCoreFallbackFontFileName), new JValue(this.DWriteCoreFallbackFontFileName));
            }

            if (this.DWriteCoreFallbackFontFamilyName != Default.DWriteCoreFallbackFontFamilyName)
            {
                json.Add(nameof(DWriteCoreFallbackFontFamilyName), new JValue(this.DWriteCoreFallbackFontFamilyName));
            }

            return json.ToString();
        }

        public static AppConfiguration FromJsonFile(string configJsonPathName)
        {
            // The file name is given by the caller. Errors from loading the file are not caught
            // here.
            JObject json = JsonUtil.LoadJsonFromFile(configJsonPathName);

            bool enablePortableMode = Default.EnablePortableMode;
            if (json.ContainsKey(nameof(EnablePortableMode)))
            {
                // Throws if the value cannot be converted to bool, for example a string that is
                // not a boolean. A JSON null also fails, because it cannot become a non-nullable
                // bool.
                enablePortableMode = (bool)json[nameof(EnablePortableMode)]!;
            }

            bool enableWineMode = Default.EnableWineMode;
            if (json.ContainsKey(nameof(EnableWineMode)))
            {
                enableWineMode = (bool)json[nameof(EnableWineMode)]!;
            }

            string? fallbackFontFileName = Default.DWriteCoreFallbackFontFileName;
            if (json.ContainsKey(nameof(DWriteCoreFallbackFontFileName)))
            {
                // A JSON null here gives a null name, which is the same as not setting the option.
                fallbackFontFileName = (string?)json[nameof(DWriteCoreFallbackFontFileName)];
            }

            string? fallbackFontFamilyName = Default.DWriteCoreFallbackFontFamilyName;
            if (json.ContainsKey(nameof(DWriteCoreFallbackFontFamilyName)))
            {
                fallbackFontFamilyName = (string?)json[nameof(DWriteCoreFallbackFontFamilyName)];
            }

            return new AppConfiguration()
            {
                EnablePortableMode = enablePortableMode,
                EnableWineMode = enableWineMode,
                DWriteCoreFallbackFontFileName = fallbackFontFileName,
                DWriteCoreFallbackFontFamilyName = fallbackFontFamilyName,
            };
        }
    }
}
