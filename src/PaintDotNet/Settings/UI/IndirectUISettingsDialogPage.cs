/*
 * Base for settings pages built with IndirectUI: every property change is written straight into
 * the AppSettings setting whose path equals the property's name, then handed to the base page.
 */
using PaintDotNet.Dialogs;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet.Settings.UI
{
    internal abstract class IndirectUISettingsDialogPage
        : IndirectUITabbedDialogPage
        , ISettingsDialogPage
    {
        protected IndirectUISettingsDialogPage(SettingsDialogSection section)
            : base(section)
        {
            ArgumentNullException.ThrowIfNull(section);
        }

        /// <summary>
        /// The cast holds because the constructor only accepts a SettingsDialogSection.
        /// </summary>
        public new SettingsDialogSection Section => (SettingsDialogSection)base.Section;

        protected override void OnPropertyValueChanged(
            Property property,
            object? newValue)
        {
            ArgumentNullException.ThrowIfNull(property);

            // Properties with no matching setting, such as label-only ones, are not written
            // anywhere.
            if (Section.AppSettings.TryFindSetting(property.Name, out Setting? setting))
            {
                if (property is ManagedColorProperty colorProperty
                    && setting is SrgbColorSetting srgbColorSetting)
                {
                    // Colour properties are stored as sRGB with alpha removed.
                    srgbColorSetting.Value = colorProperty.Value.GetSrgb().WithoutAlpha();
                }
                else
                {
                    setting.Value = newValue.NotNull();
                }
            }

            // Runs after the setting has been updated.
            base.OnPropertyValueChanged(property, newValue);
        }
    }
}
