using PaintDotNet.Updates;

namespace PaintDotNet.Settings.App;

internal sealed partial class AppSettings
{
    internal sealed class UpdatesSection
        : SettingsSection
    {
        /// <summary>
        /// The least milestone a release must reach to be offered; the final releases by default.
        /// </summary>
        public readonly EnumSetting<ReleaseMilestone> Milestone;

        /// <summary>
        /// Empty to check the manifest on the server; else the address or the path of a manifest
        /// read in its place (to try the check on this machine).
        /// </summary>
        public readonly StringSetting ManifestUrl;

        public UpdatesSection(string path)
            : base(path)
        {
            this.Milestone = AddSetting(new EnumSetting<ReleaseMilestone>(GetSettingPath(nameof(Milestone)), SettingScope.CurrentUser, ReleaseMilestone.Final));
            this.ManifestUrl = AddSetting(new StringSetting(GetSettingPath(nameof(ManifestUrl)), SettingScope.CurrentUser, string.Empty));
        }
    }
}
