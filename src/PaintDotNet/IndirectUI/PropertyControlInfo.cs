/*
 * Describes the control that edits one property, and builds it. PropertyControlRegistry scans this
 * assembly once, on first use, for concrete classes that carry PropertyControlInfoAttribute, and
 * answers lookups by exact property type. The PropertyControlInfo constructor asks the registry
 * for the default control type and for the declared settings, which are added after the
 * DisplayName and Description settings. Settings set later by name either update an entry or
 * append a new one. CreateWinFormsControl asks the registry for the class that matches the
 * property type and the chosen control type, and constructs it with this info.
 */
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The control of one property: which kind of control it is (ControlType), its settings
    /// (ControlProperties: label, description, slider steps...) and the names shown for the values
    /// of a choice property.
    /// </summary>
    /// <remarks>
    /// The kinds of control and their settings come from the control classes that carry a
    /// PropertyControlInfoAttribute for the property's type: each public property of such a class
    /// marked with PropertyControlPropertyAttribute is a setting, with the attribute's default. A
    /// setting that no control class declares is added when it is first set.
    /// </remarks>
    public sealed class PropertyControlInfo
        : ControlInfo
    {
        /// <summary>
        /// Shared with every clone; only the control settings are copied per instance.
        /// </summary>
        private readonly Property property;
        private readonly StaticListChoiceProperty controlType;
        private readonly List<Property> controlProperties;
        private readonly Dictionary<object, string> valueDisplayNames;
        /// <summary>
        /// Built on first read of ControlProperties and cleared whenever a setting is appended, so
        /// the next read wraps the longer list.
        /// </summary>
        private PropertyCollection? controlPropertiesCollection;

        private PropertyControlInfo(Property property)
        {
            this.property = property;

            PropertyControlType defaultType = PropertyControlRegistry.GetDefaultControlType(property.GetType());
            // Every PropertyControlType value is a choice, boxed so that Array.IndexOf can find
            // the boxed default by Equals.
            object[] choices = Enum.GetValues<PropertyControlType>().Cast<object>().ToArray();
            this.controlType = new StaticListChoiceProperty(nameof(ControlType), choices, Array.IndexOf(choices, defaultType));

            this.controlProperties = new List<Property>
            {
                new StringProperty(nameof(ControlInfoPropertyNames.DisplayName), property.Name),
                new StringProperty(nameof(ControlInfoPropertyNames.Description), string.Empty),
            };

            foreach ((string name, Type type, object? defaultValue) in PropertyControlRegistry.GetControlProperties(property.GetType()))
            {
                // A name already in the list keeps its first entry, so DisplayName and Description
                // stay string settings even if a control class declares them.
                if (!this.controlProperties.Any(p => p.Name == name))
                {
                    this.controlProperties.Add(CreateControlProperty(name, type, defaultValue));
                }
            }

            this.valueDisplayNames = new Dictionary<object, string>();
        }

        private PropertyControlInfo(PropertyControlInfo cloneMe)
            : base(cloneMe)
        {
            this.property = cloneMe.property;
            // Control type and settings are cloned, so changing a clone leaves the source
            // untouched; the cache stays null and is rebuilt from the cloned list.
            this.controlType = (StaticListChoiceProperty)cloneMe.controlType.Clone();
            this.controlProperties = cloneMe.controlProperties.Select(p => p.Clone()).ToList();
            this.valueDisplayNames = new Dictionary<object, string>(cloneMe.valueDisplayNames);
        }

        public static PropertyControlInfo CreateFor(Property property)
        {
            ArgumentNullException.ThrowIfNull(property);
            return new PropertyControlInfo(property);
        }

        public Property Property => this.property;

        /// <summary>
        /// The kind of control; its value is a PropertyControlType.
        /// </summary>
        public StaticListChoiceProperty ControlType => this.controlType;

        public PropertyCollection ControlProperties => this.controlPropertiesCollection ??= new PropertyCollection(this.controlProperties);

        public override ControlInfo Clone() => new PropertyControlInfo(this);

        /// <summary>
        /// The text shown for one value of a choice property (for example an enum value).
        /// </summary>
        public void SetValueDisplayName(object value, string displayName)
        {
            ArgumentNullException.ThrowIfNull(value);
            // Keys match by the value's Equals and GetHashCode; a null display name is stored as
            // an empty string.
            this.valueDisplayNames[value] = displayName ?? string.Empty;
        }

        /// <summary>
        /// The text set by SetValueDisplayName, or else the value's own text.
        /// </summary>
        public string GetValueDisplayName(object value)
        {
            ArgumentNullException.ThrowIfNull(value);

            if (this.valueDisplayNames.TryGetValue(value, out string? displayName))
            {
                return displayName;
            }

            // With no name set, an enum value shows its own name, formatted for the current
            // culture; a null result becomes empty.
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        internal void SetControlPropertyValue(string name, object? value)
        {
            Property? controlProperty = this.controlProperties.FirstOrDefault(p => p.Name == name);

            if (controlProperty is null)
            {
                // An unknown setting takes the runtime type of its first value, or object when the
                // value is null, which gives an ObjectProperty.
                controlProperty = CreateControlProperty(name, value?.GetType() ?? typeof(object), value);
                this.controlProperties.Add(controlProperty);
                // Clearing the cache makes the next ControlProperties read include the appended
                // setting.
                this.controlPropertiesCollection = null;
                return;
            }

            controlProperty.Value = value;
        }

        /// <summary>
        /// The default is used only when its runtime type is exactly the setting's type. For
        /// example, int with a default of 5L gives an Int32Property of 0, because a boxed long is
        /// not an int.
        /// </summary>
        private static Property CreateControlProperty(string name, Type type, object? defaultValue)
        {
            if (type == typeof(bool))
            {
                return new BooleanProperty(name, defaultValue is bool b && b);
            }

            if (type == typeof(string))
            {
                return new StringProperty(name, defaultValue as string ?? string.Empty);
            }

            if (type == typeof(int))
            {
                return new Int32Property(name, defaultValue is int i ? i : 0);
            }

            if (type == typeof(double))
            {
                return new DoubleProperty(name, defaultValue is double d ? d : 0.0);
            }

            // Any type other than the four above becomes an ObjectProperty.
            return new ObjectProperty(name, defaultValue!);
        }

        /// <summary>
        /// Makes the control class registered for the property's type and the chosen control type.
        /// </summary>
        internal override Control CreateWinFormsControl()
        {
            var type = (PropertyControlType)this.controlType.Value;
            Type? controlClass = PropertyControlRegistry.FindControlClass(this.property.GetType(), type);

            if (controlClass is null)
            {
                throw new NotSupportedException($"There is no {type} control for a {this.property.GetType().Name}");
            }

            // The control class needs a public constructor that accepts this PropertyControlInfo.
            return (Control)Activator.CreateInstance(controlClass, this)!;
        }
    }

    /// <summary>
    /// The control classes of IndirectUI, found by their PropertyControlInfoAttribute.
    /// </summary>
    internal static class PropertyControlRegistry
    {
        /// <summary>
        /// Lazy with a factory runs Scan once even across threads, and every later call reuses the
        /// array.
        /// </summary>
        private static readonly Lazy<PropertyControlInfoAttributeEntry[]> entries = new Lazy<PropertyControlInfoAttributeEntry[]>(Scan);

        /// <summary>
        /// A struct, so FirstOrDefault with no match yields the default entry with a null
        /// ControlClass; FindControlClass and GetDefaultControlType rely on that.
        /// </summary>
        private readonly record struct PropertyControlInfoAttributeEntry(Type ControlClass, PropertyControlInfoAttribute Attribute);

        private static PropertyControlInfoAttributeEntry[] Scan()
        {
            Type[] types;

            try
            {
                types = typeof(PropertyControlRegistry).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // The exception lists null for each type that failed to load; only the loaded ones
                // are scanned.
                types = ex.Types.Where(t => t is not null).ToArray()!;
            }

            var found = new List<PropertyControlInfoAttributeEntry>();

            foreach (Type type in types)
            {
                try
                {
                    // False: only an attribute declared on the class itself counts, not one
                    // inherited from a base class.
                    PropertyControlInfoAttribute? attribute = type.GetCustomAttribute<PropertyControlInfoAttribute>(false);

                    // Abstract classes are skipped because Activator cannot construct them.
                    if (attribute is not null && !type.IsAbstract)
                    {
                        found.Add(new PropertyControlInfoAttributeEntry(type, attribute));
                    }
                }
                catch (Exception ex) when (ex is TypeLoadException || ex is System.IO.FileNotFoundException)
                {
                    // A control class whose base cannot be loaded (no Windows Forms on this
                    // machine) offers no control.
                }
            }

            return found.ToArray();
        }

        private static IEnumerable<PropertyControlInfoAttributeEntry> For(Type propertyType)
        {
            // The match is exact: a subclass of Int32Property finds none of Int32Property's
            // controls. Order is the assembly's type order.
            return entries.Value.Where(e => e.Attribute.PropertyType == propertyType);
        }

        public static Type? FindControlClass(Type propertyType, PropertyControlType controlType)
        {
            // With no match, the default entry's null ControlClass is returned.
            return For(propertyType).FirstOrDefault(e => e.Attribute.ControlType == controlType).ControlClass;
        }

        /// <summary>
        /// The control class marked IsDefault for the property type; else the usual control of that
        /// kind of property.
        /// </summary>
        public static PropertyControlType GetDefaultControlType(Type propertyType)
        {
            // The first entry marked IsDefault, in scan order, wins over the built-in table below.
            foreach (PropertyControlInfoAttributeEntry e in For(propertyType))
            {
                if (e.Attribute.IsDefault)
                {
                    return e.Attribute.ControlType;
                }
            }

            if (propertyType == typeof(Int32Property) || propertyType == typeof(DoubleProperty))
            {
                return PropertyControlType.Slider;
            }

            if (propertyType == typeof(BooleanProperty))
            {
                return PropertyControlType.CheckBox;
            }

            if (propertyType == typeof(StaticListChoiceProperty))
            {
                return PropertyControlType.DropDown;
            }

            if (propertyType == typeof(StringProperty))
            {
                return PropertyControlType.TextBox;
            }

            if (propertyType == typeof(UriProperty))
            {
                return PropertyControlType.LinkLabel;
            }

            if (propertyType == typeof(DoubleVectorProperty))
            {
                return PropertyControlType.PanAndSlider;
            }

            if (propertyType == typeof(DoubleVector3Property))
            {
                return PropertyControlType.RollBallAndSliders;
            }

            if (propertyType == typeof(ManagedColorProperty))
            {
                return PropertyControlType.ColorWheel;
            }

            // A property type not in the table falls back to its first registered control, or to
            // Null when none is registered.
            PropertyControlInfoAttributeEntry first = For(propertyType).FirstOrDefault();
            return first.ControlClass is not null ? first.Attribute.ControlType : PropertyControlType.Null;
        }

        /// <summary>
        /// The settings declared by the control classes of a property type: name, type and default.
        /// </summary>
        public static IEnumerable<(string Name, Type Type, object? DefaultValue)> GetControlProperties(Type propertyType)
        {
            // Ordinal and shared across classes, so a setting name declared by several classes is
            // reported once, with the first class's type and default.
            var seen = new HashSet<string>(StringComparer.Ordinal);

            foreach (PropertyControlInfoAttributeEntry e in For(propertyType))
            {
                PropertyInfo[] properties;

                try
                {
                    properties = e.ControlClass.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                }
                catch (Exception ex) when (ex is TypeLoadException || ex is System.IO.FileNotFoundException)
                {
                    // A class whose members cannot be loaded adds no settings, and the remaining
                    // classes are still read.
                    continue;
                }

                foreach (PropertyInfo pi in properties)
                {
                    // True: the attribute also counts when it sits on the base declaration of an
                    // overridden property.
                    PropertyControlPropertyAttribute? a = pi.GetCustomAttribute<PropertyControlPropertyAttribute>(true);

                    if (a is not null && seen.Add(pi.Name))
                    {
                        yield return (pi.Name, pi.PropertyType, a.DefaultValue);
                    }
                }
            }
        }
    }
}
