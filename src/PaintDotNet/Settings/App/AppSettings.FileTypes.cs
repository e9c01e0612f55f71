using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PaintDotNet.FileTypes;
using System;
using System.IO;

namespace PaintDotNet.Settings.App;
using IFileType = PaintDotNet.FileTypes.IFileType;

internal sealed partial class AppSettings
{
    internal sealed class FileTypesSection
        : SettingsSection
    {
        public readonly SaveOptionsSection SaveOptions;

        public FileTypesSection(string path, SettingsStorageHandler storageHandler)
            : base(path)
        {
            this.SaveOptions = AddSection(new SaveOptionsSection(GetSettingPath(nameof(SaveOptions)), storageHandler));
        }
    }

    /// <summary>
    /// The save options last used with each file type, kept for the current user under the file
    /// type's OptionsSerializationKey as the JSON text of the options' serialized property bag.
    /// The keys come from the file types at run time, so the values are read and written through
    /// the storage handler rather than as fixed settings.
    /// </summary>
    internal sealed class SaveOptionsSection
        : SettingsSection
    {
        private readonly SettingsStorageHandler storageHandler;

        public SaveOptionsSection(string path, SettingsStorageHandler storageHandler)
            : base(path)
        {
            this.storageHandler = storageHandler;
        }

        /// <summary>
        /// The file type's default save options with the stored values applied over them, or null
        /// when none are stored or they can no longer be read.
        /// </summary>
        public IFileTypeSaveOptions? TryGetLastSaveOptions(IFileType fileType)
        {
            ArgumentNullException.ThrowIfNull(fileType);

            if (!this.storageHandler.TryGet(SettingsHive.CurrentUser, GetSettingPath(fileType.Info.OptionsSerializationKey), out string? json))
            {
                return null;
            }

            try
            {
                FileTypePropertyBag bag = FileTypePropertyBag.Deserialize(JObject.Parse(json));
                using IFileTypeSaver saver = fileType.CreateSaver();
                IFileTypeSaveOptions options = saver.CreateDefaultSaveOptions();
                options.DeserializeFrom(bag);
                return options;
            }
            catch (Exception ex) when (ex is JsonException or FormatException or ArgumentException or InvalidOperationException)
            {
                return null;
            }
        }

        public void SetLastSaveOptions(IFileType fileType, IFileTypeSaveOptions options)
        {
            ArgumentNullException.ThrowIfNull(fileType);
            ArgumentNullException.ThrowIfNull(options);

            FileTypePropertyBag bag = new FileTypePropertyBag();
            options.SerializeTo(bag);

            using StringWriter stringWriter = new StringWriter();
            using (JsonTextWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                bag.Serialize(jsonWriter);
            }

            this.storageHandler.TrySet(SettingsHive.CurrentUser, GetSettingPath(fileType.Info.OptionsSerializationKey), stringWriter.ToString());
        }
    }
}
