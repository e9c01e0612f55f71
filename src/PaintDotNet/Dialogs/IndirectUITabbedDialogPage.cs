/*
 * Gives a tabbed dialog page its controls from IndirectUI. The subclass creates the property
 * collection once, when Properties is first read. Each property's ValueChanged event is routed to
 * OnPropertyValueChanged. When the page's control is first created, the properties are turned into
 * a ControlInfo, then into a WinForms control, which is added once and stretched to the page's
 * width. CreatePropertyFromAppSetting maps a setting's value type to the matching property kind.
 */
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Settings;
using System;
using System.Linq;
using System.Windows.Forms;

namespace PaintDotNet.Dialogs
{
    /// <summary>
    /// A dialog page built by IndirectUI: the subclass describes its values as a PropertyCollection
    /// (often made from app settings with CreatePropertyFromAppSetting) and may adjust the default
    /// controls in OnCreateConfigUI; every change of a value is reported to OnPropertyValueChanged.
    /// </summary>
    internal abstract class IndirectUITabbedDialogPage
        : TabbedDialogPage
    {
        /// <summary>
        /// Null until Properties is first read; it is never replaced after that.
        /// </summary>
        private PropertyCollection? properties;
        /// <summary>
        /// Non-null once the config control has been built and added.
        /// </summary>
        private Control? configControl;

        protected IndirectUITabbedDialogPage(TabbedDialogSection section)
            : base(section)
        {
        }

        /// <summary>
        /// Made by OnCreatePropertyCollection on first use (not in the constructor, so that the
        /// subclass's own constructor has run).
        /// </summary>
        protected PropertyCollection Properties
        {
            get
            {
                if (this.properties is null)
                {
                    // Called only once, because the collection is cached below.
                    PropertyCollection newProperties = OnCreatePropertyCollection();

                    foreach (Property property in newProperties)
                    {
                        // Handlers are attached before the collection is stored, so no value
                        // change is missed once the collection is in use.
                        property.ValueChanged += OnPropertyValueChangedHandler;
                    }

                    this.properties = newProperties;
                }

                return this.properties;
            }
        }

        /// <summary>
        /// For properties made from settings, the name to pass is the setting's Path.
        /// </summary>
        protected Property GetProperty(object propertyName) => this.Properties[propertyName];

        protected abstract PropertyCollection OnCreatePropertyCollection();

        protected virtual ControlInfo OnCreateConfigUI(PropertyCollection properties)
        {
            return ControlInfo.CreateDefaultConfigUI(properties);
        }

        protected virtual void OnPropertyValueChanged(Property property, object? newValue)
        {
        }

        /// <summary>
        /// The sender is the Property whose value changed; its current Value is passed on.
        /// </summary>
        private void OnPropertyValueChangedHandler(object? sender, EventArgs e)
        {
            if (sender is Property property)
            {
                OnPropertyValueChanged(property, property.Value);
            }
        }

        protected override void OnCreateControl()
        {
            // Builds the control only on the first call, so it is never added twice.
            if (this.configControl is null)
            {
                ControlInfo configUI = OnCreateConfigUI(this.Properties);
                this.configControl = configUI.CreateWinFormsControl();
                // Set to the page's width before anchoring, so the right anchor keeps it stretched
                // as the page resizes.
                this.configControl.Width = this.ClientSize.Width;
                this.configControl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                this.Controls.Add(this.configControl);
            }

            base.OnCreateControl();
        }

        /// <summary>
        /// A property standing for an app setting: named by the setting's path, holding its current
        /// value, with its range or choices, and read-only when the setting is.
        /// </summary>
        protected static Property CreatePropertyFromAppSetting(Setting setting)
        {
            ArgumentNullException.ThrowIfNull(setting);

            string name = setting.Path;
            bool readOnly = setting.IsReadOnly;
            Type valueType = setting.ValueType;

            // The cases are tried in order and the first match wins. Int and double settings carry
            // their minimum and maximum.
            switch (setting)
            {
                case ScalarSetting<int> intSetting:
                    return new Int32Property(name, intSetting.Value, intSetting.MinValue, intSetting.MaxValue, readOnly);

                case ScalarSetting<double> doubleSetting:
                    return new DoubleProperty(name, doubleSetting.Value, doubleSetting.MinValue, doubleSetting.MaxValue, readOnly);

                case Setting<bool> boolSetting:
                    return new BooleanProperty(name, boolSetting.Value, readOnly);

                case Setting<string> stringSetting:
                    return new StringProperty(name, stringSetting.Value, StringProperty.MaxMaxLength, readOnly);
            }

            // An enum setting offers every value of its enum. The default is the setting's current
            // value, or the first value if it isn't found.
            if (valueType.IsEnum)
            {
                object[] choices = Enum.GetValues(valueType).Cast<object>().ToArray();
                return new StaticListChoiceProperty(name, choices, Math.Max(0, Array.IndexOf(choices, setting.Value)), readOnly);
            }

            // Otherwise, a setting deriving from StaticListChoiceSetting<T> supplies its choices
            // through its ValueChoices property, read by reflection.
            Type? choiceSettingType = FindGenericBase(setting.GetType(), typeof(StaticListChoiceSetting<>));

            if (choiceSettingType is not null)
            {
                var choices = ((System.Collections.IEnumerable)choiceSettingType.GetProperty("ValueChoices")!.GetValue(setting)!).Cast<object>().ToArray();
                return new StaticListChoiceProperty(name, choices, Math.Max(0, Array.IndexOf(choices, setting.Value)), readOnly);
            }

            // Any other value type has no matching property kind.
            throw new NotSupportedException($"The setting '{setting.Path}' holds a {valueType.Name}, which has no property kind");
        }

        /// <summary>
        /// Walks up the base types to the first closed form of the generic definition. For example,
        /// a setting deriving from StaticListChoiceSetting&lt;X&gt; yields
        /// StaticListChoiceSetting&lt;X&gt;. Returns null if there is none.
        /// </summary>
        private static Type? FindGenericBase(Type? type, Type genericDefinition)
        {
            for (; type is not null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == genericDefinition)
                {
                    return type;
                }
            }

            return null;
        }
    }
}
