/*
 * Keeps file-type save-configuration strings in the current user's registry settings:
 * SaveConfigToken exposes one section object, built in the constructor, whose Set and TryGet map
 * each key to a path through FileTypeSettings.GetSaveConfigTokenSettingPath.
 */
namespace PaintDotNet
{
    internal sealed class RegistryFileTypeSettings : IFileTypeSettings
    {
        /// <summary>
        /// Created once in the constructor and returned by every read of SaveConfigToken.
        /// </summary>
        private readonly SaveConfigTokenSettingsSection saveConfigTokenSettingsSection;

        public ISaveConfigTokenSettingsSection SaveConfigToken
        {
            get
            {
                return this.saveConfigTokenSettingsSection;
            }
        }

        public RegistryFileTypeSettings()
        {
            this.saveConfigTokenSettingsSection = new SaveConfigTokenSettingsSection();
        }

        private sealed class SaveConfigTokenSettingsSection
            : ISaveConfigTokenSettingsSection
        {
            public SaveConfigTokenSettingsSection()
            {
            }

            public void Set(string key, string value)
            {
                string saveConfigTokenSettingPath = FileTypeSettings.GetSaveConfigTokenSettingPath(key);
                PaintDotNet.SystemLayer.RegistrySettings.CurrentUser.SetString(saveConfigTokenSettingPath, value);
            }

            public string TryGet(string key)
            {
                // Set builds the path from the key the same way, so TryGet reads back the value
                // Set wrote under that key.
                string saveConfigTokenSettingPath = FileTypeSettings.GetSaveConfigTokenSettingPath(key);
                return PaintDotNet.SystemLayer.RegistrySettings.CurrentUser.GetString(saveConfigTokenSettingPath, null);
            }
        }
    }
}
