using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PaintDotNet.Settings.UI
{
    /// <summary>
    /// The user interface page: the language (one of the cultures the program's string resources
    /// are installed for), the window and text appearance, and the animation and overscroll
    /// switches; the same settings that UISettingsSection registers, in the same order.
    /// </summary>
    internal sealed class UISettingsPage
        : IndirectUISettingsDialogPage
    {
        /// <summary>
        /// The translated strings lie in the application folder as "Strings.{culture}.resources"
        /// beside the neutral "Strings.resources" (the files PdnResources reads through its
        /// resource manager).
        /// </summary>
        private const string stringsFilePrefix = "Strings.";
        private const string stringsFileExtension = ".resources";

        public UISettingsPage(UISettingsSection section)
            : base(section)
        {
        }

        /// <summary>
        /// The system's language (the setting's default) first, then the current choice and each
        /// culture that has a strings file in the application folder, by native name.
        /// </summary>
        private static CultureInfo[] GetLanguageChoices(CultureInfoSetting languageSetting)
        {
            List<CultureInfo> cultures = [languageSetting.Value];

            string[] fileNames;
            try
            {
                fileNames = Directory.GetFiles(PdnInfo.ApplicationDir, stringsFilePrefix + "*" + stringsFileExtension);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                fileNames = [];
            }

            foreach (string filePath in fileNames)
            {
                string fileName = Path.GetFileName(filePath);
                string cultureName = fileName.Substring(
                    stringsFilePrefix.Length,
                    fileName.Length - stringsFilePrefix.Length - stringsFileExtension.Length);

                if (cultureName.Length == 0)
                {
                    continue;
                }

                try
                {
                    cultures.Add(CultureInfo.GetCultureInfo(cultureName));
                }
                catch (CultureNotFoundException)
                {
                }
            }

            CultureInfo systemCulture = languageSetting.DefaultValue;

            return cultures
                .Where(c => !c.Equals(systemCulture))
                .Distinct()
                .OrderBy(c => c.NativeName, StringComparer.CurrentCultureIgnoreCase)
                .Prepend(systemCulture)
                .ToArray();
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            var ui = this.Section.AppSettings.UI;

            // A culture setting has no property kind of its own; it is offered as a list of the
            // installed languages, named by the setting's path so the base page writes it back.
            CultureInfo[] languageChoices = GetLanguageChoices(ui.Language);
            int languageIndex = Math.Max(0, Array.IndexOf(languageChoices, ui.Language.Value));

            List<Property> properties =
            [
                new StaticListChoiceProperty(ui.Language.Path, languageChoices, languageIndex, ui.Language.IsReadOnly),
                CreatePropertyFromAppSetting(ui.TranslucentWindows),
                CreatePropertyFromAppSetting(ui.AeroColorScheme),
                CreatePropertyFromAppSetting(ui.DefaultTextAntialiasMode),
                CreatePropertyFromAppSetting(ui.DefaultTextRenderingMode),
                CreatePropertyFromAppSetting(ui.EnableAnimations),
                CreatePropertyFromAppSetting(ui.EnableOverscroll),
            ];

            return new PropertyCollection(properties);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection properties)
        {
            ControlInfo configUI = base.OnCreateConfigUI(properties);
            var ui = this.Section.AppSettings.UI;

            // Language
            {
                var setting = ui.Language;
                configUI.SetPropertyControlType(setting.Path, PropertyControlType.DropDown);
                configUI.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SettingsDialog.UI.Language.DisplayName"));

                var propInfo = configUI.FindControlForPropertyName(setting.Path).NotNull("configUI.FindControlForPropertyName(language.Path)");

                foreach (CultureInfo culture in ((StaticListChoiceProperty)properties[setting.Path]).ValueChoices)
                {
                    propInfo.SetValueDisplayName(culture, culture.NativeName);
                }
            }

            // The switches show only their descriptions beside the check boxes.
            foreach (Setting<bool> setting in new[] { ui.TranslucentWindows, ui.EnableAnimations, ui.EnableOverscroll })
            {
                string name = SettingPath.GetName(setting.Path);
                configUI.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
                configUI.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.Description, PdnResources.GetString($"SettingsDialog.UI.{name}.Description"));
            }

            // The lists are named by their resources, and each choice by its enum name where the
            // resources lack it.
            SetEnumDisplayNames(configUI, ui.AeroColorScheme);
            SetEnumDisplayNames(configUI, ui.DefaultTextAntialiasMode);
            SetEnumDisplayNames(configUI, ui.DefaultTextRenderingMode);

            return configUI;
        }

        private static void SetEnumDisplayNames<TEnum>(ControlInfo configUI, EnumSetting<TEnum> setting)
            where TEnum : struct, Enum
        {
            string name = SettingPath.GetName(setting.Path);
            configUI.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.DisplayName, PdnResources.GetString($"SettingsDialog.UI.{name}.DisplayName"));

            var propInfo = configUI.FindControlForPropertyName(setting.Path).NotNull("configUI.FindControlForPropertyName(setting.Path)");

            foreach (TEnum value in Enum.GetValues<TEnum>())
            {
                string valueName = value.ToString();
                propInfo.SetValueDisplayName(value, PdnResources.GetString($"{typeof(TEnum).Name}.{valueName}") ?? valueName);
            }
        }
    }
}
