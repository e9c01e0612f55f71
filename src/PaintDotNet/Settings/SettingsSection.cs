using System;
using System.Collections.Generic;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// A group of settings under one path (such as "Canvas"), which may hold sub-sections. A
    /// section declares its settings and sub-sections in its constructor through AddSetting and
    /// AddSection, with paths made by GetSettingPath.
    /// </summary>
    internal abstract class SettingsSection
    {
        private readonly string path;
        private readonly List<Setting> settings = new List<Setting>();
        private readonly List<SettingsSection> sections = new List<SettingsSection>();

        protected SettingsSection(string path)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(path);
            this.path = path;
        }

        public string Path => this.path;

        public IReadOnlyList<Setting> Settings => this.settings;

        public IReadOnlyList<SettingsSection> Sections => this.sections;

        /// <summary>
        /// The path of a setting or sub-section of this section: "Canvas" and "EnableDropShadow"
        /// give "Canvas/EnableDropShadow".
        /// </summary>
        protected string GetSettingPath(string name) => SettingPath.Combine(this.path, name);

        protected TSetting AddSetting<TSetting>(TSetting setting)
            where TSetting : Setting
        {
            ArgumentNullException.ThrowIfNull(setting);
            this.settings.Add(setting);
            return setting;
        }

        protected TSection AddSection<TSection>(TSection section)
            where TSection : SettingsSection
        {
            ArgumentNullException.ThrowIfNull(section);
            this.sections.Add(section);
            return section;
        }

        /// <summary>
        /// Every setting of this section and its sub-sections.
        /// </summary>
        public IEnumerable<Setting> GetAllSettings()
        {
            foreach (Setting setting in this.settings)
            {
                yield return setting;
            }

            foreach (SettingsSection section in this.sections)
            {
                foreach (Setting setting in section.GetAllSettings())
                {
                    yield return setting;
                }
            }
        }
    }
}
