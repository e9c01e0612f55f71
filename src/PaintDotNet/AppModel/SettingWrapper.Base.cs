/*
 * Exposes a settings object through ISetting, with an option to refuse writes, and by reflection
 * builds the typed wrapper that matches the setting's generic base class. Reads pass straight
 * through to the wrapped setting.
 */
using PaintDotNet.Settings;
using System;
using System.Reflection;

namespace PaintDotNet.AppModel
{
    /// <summary>
    /// The untyped part of the wrappers that hand settings to plugins. With forceReadOnly, the
    /// untyped Value cannot be set.
    /// </summary>
    internal abstract class SettingWrapper
        : ISetting
    {
        private readonly Setting setting;
        /// <summary>
        /// When true, writes through ISetting.Value throw and IsReadOnly reports true, whatever the
        /// setting itself reports.
        /// </summary>
        private readonly bool forceReadOnly;

        private protected SettingWrapper(Setting setting, bool forceReadOnly)
        {
            ArgumentNullException.ThrowIfNull(setting);

            this.setting = setting;
            this.forceReadOnly = forceReadOnly;
        }

        public string Path => this.setting.Path;

        public Type ValueType => this.setting.ValueType;

        /// <summary>
        /// The null-forgiving operator only affects compiler checks; a null default is still
        /// returned as is.
        /// </summary>
        object ISetting.DefaultValue => this.setting.DefaultValue!;

        object? ISetting.Value
        {
            get => this.setting.Value;

            set
            {
                if (this.forceReadOnly)
                {
                    throw new ReadOnlyException($"The setting '{this.setting.Path}' is read-only");
                }

                this.setting.Value = value;
            }
        }

        public bool IsReadOnly => this.forceReadOnly || this.setting.IsReadOnly;

        /// <summary>
        /// A ScalarSettingWrapper for a setting with a range, else a SettingWrapper of the
        /// setting's value type.
        /// </summary>
        public static ISetting CreateWrapper(Setting setting, bool forceReadOnly)
        {
            ArgumentNullException.ThrowIfNull(setting);

            // Walks up from the runtime type, so a subclass of ScalarSetting<T> or Setting<T> is
            // matched through its generic base; the nearest generic class in the chain decides
            // which wrapper is built.
            for (Type? type = setting.GetType(); type is not null; type = type.BaseType)
            {
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    Type valueType = type.GetGenericArguments()[0];

                    if (definition == typeof(ScalarSetting<>))
                    {
                        return Create(typeof(ScalarSettingWrapper<>).MakeGenericType(valueType), setting, forceReadOnly);
                    }

                    if (definition == typeof(Setting<>))
                    {
                        return Create(typeof(SettingWrapper<>).MakeGenericType(valueType), setting, forceReadOnly);
                    }
                }
            }

            // Reached only when no class in the chain is a ScalarSetting<> or Setting<>.
            throw new ArgumentException($"The setting '{setting.Path}' is not a typed setting", nameof(setting));
        }

        private static ISetting Create(Type wrapperType, Setting setting, bool forceReadOnly)
        {
            // NonPublic is included so that non-public wrapper constructors are found; the wrapper
            // must have a constructor that accepts the setting and a bool.
            return (ISetting)Activator.CreateInstance(
                wrapperType,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                binder: null,
                args: [setting, forceReadOnly],
                culture: null)!;
        }
    }
}
