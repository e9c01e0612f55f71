using PaintDotNet.Dialogs;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Settings.UI
{
    /// <summary>
    /// A section of the settings dialog: the app settings it edits (added by the subclass's
    /// constructor with AddSetting) and the page that edits them.
    /// </summary>
    internal abstract class SettingsDialogSection
        : TabbedDialogSection
    {
        private readonly AppSettings appSettings;
        private readonly List<Setting> settings = new List<Setting>();

        protected SettingsDialogSection(AppSettings appSettings, string displayName, UIImageResource iconResource)
            : base(displayName, iconResource)
        {
            ArgumentNullException.ThrowIfNull(appSettings);
            this.appSettings = appSettings;
        }

        public AppSettings AppSettings => this.appSettings;

        /// <summary>
        /// The settings this section edits, in the order they were added.
        /// </summary>
        public IReadOnlyList<Setting> Settings => this.settings;

        protected void AddSetting(Setting setting)
        {
            ArgumentNullException.ThrowIfNull(setting);

            if (!this.settings.Contains(setting))
            {
                this.settings.Add(setting);
            }
        }
    }
}
