using System;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// The root of a tree of settings sections (AppSettings, ToolSettings). The constructor of a
    /// subclass registers its sections with RegisterSectionDuringCtor and then calls EndInit,
    /// which binds every setting of every section to the storage.
    /// </summary>
    internal abstract class SettingsBase
        : SettingsContainer
    {
        private readonly System.Collections.Generic.List<SettingsSection> sections = new System.Collections.Generic.List<SettingsSection>();
        private bool isInitialized;

        protected SettingsBase(SettingsStorageHandler storageHandler)
            : base(storageHandler)
        {
        }

        public bool IsInitialized => this.isInitialized;

        protected TSection RegisterSectionDuringCtor<TSection>(TSection section)
            where TSection : SettingsSection
        {
            ArgumentNullException.ThrowIfNull(section);

            if (this.isInitialized)
            {
                throw new InvalidOperationException("Sections can only be registered before EndInit");
            }

            this.sections.Add(section);
            return section;
        }

        protected void EndInit()
        {
            if (this.isInitialized)
            {
                throw new InvalidOperationException("EndInit was already called");
            }

            foreach (SettingsSection section in this.sections)
            {
                foreach (Setting setting in section.GetAllSettings())
                {
                    RegisterSetting(setting);
                }
            }

            this.isInitialized = true;
        }
    }
}
