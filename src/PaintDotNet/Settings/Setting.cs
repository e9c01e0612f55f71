/*
 * Reads and writes one stored value through a per-setting cache guarded by a lock. A first read of
 * Value runs LoadValue, which walks GetReadHives in priority order; TryLoadFrom converts and
 * validates each stored string, and the first usable one wins, with the default as the fallback.
 * SetValue validates, refuses read-only settings, then compares against the current value under
 * the lock. It stores and writes a changed value to the single write hive, and raises events only
 * after the lock is released. Attach must happen before values come from storage, and it clears
 * the cache so the next read reloads. Subclasses supply validation, equality, cloning and the
 * typed change event.
 */
using PaintDotNet.AppModel;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// One setting of the program: a path (such as "Canvas/EnableDropShadow"), a scope that says
    /// which hives it is read from and written to, a default, and a converter to the text kept in
    /// storage. Once its settings container is initialized, the value is read from storage on
    /// first use (a missing, unreadable or invalid stored value gives the default) and every
    /// change is written back.
    /// </summary>
    internal abstract class Setting
        : ISetting
    {
        /// <summary>
        /// The storage key, also quoted in every exception message.
        /// </summary>
        private readonly string path;
        private readonly SettingScope scope;
        private readonly Type valueType;
        private readonly SettingConverter converter;
        /// <summary>
        /// Constructors given a plain default wrap it in an already-created Lazy, so DefaultValue
        /// never runs a factory for them.
        /// </summary>
        private readonly Lazy<object?> defaultValueLazy;
        private readonly bool isDefaultValueLazy;
        /// <summary>
        /// Guards container, isValueLoaded and value; it is a private object, so no outside code
        /// can lock it.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// Null until Attach. Without it, reads give the default, IsReadOnly is false and writes
        /// stay in memory only.
        /// </summary>
        private SettingsContainer? container;
        private bool isValueLoaded;
        /// <summary>
        /// Meaningful only while isValueLoaded is true.
        /// </summary>
        private object? value;

        private protected Setting(string path, SettingScope scope, Type valueType, object? defaultValue, SettingConverter converter)
            : this(path, scope, valueType, new Lazy<object?>(defaultValue), false, converter)
        {
        }

        /// <summary>
        /// The factory inside defaultValueLazy runs only when DefaultValue is first read, for
        /// example when no hive has a usable value.
        /// </summary>
        private protected Setting(string path, SettingScope scope, Type valueType, Lazy<object?> defaultValueLazy, SettingConverter converter)
            : this(path, scope, valueType, defaultValueLazy, true, converter)
        {
        }

        /// <summary>
        /// A null, empty or whitespace path throws, as does a null type, default holder or
        /// converter.
        /// </summary>
        private Setting(string path, SettingScope scope, Type valueType, Lazy<object?> defaultValueLazy, bool isDefaultValueLazy, SettingConverter converter)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(path);
            ArgumentNullException.ThrowIfNull(valueType);
            ArgumentNullException.ThrowIfNull(defaultValueLazy);
            ArgumentNullException.ThrowIfNull(converter);

            this.path = path;
            this.scope = scope;
            this.valueType = valueType;
            this.defaultValueLazy = defaultValueLazy;
            this.isDefaultValueLazy = isDefaultValueLazy;
            this.converter = converter;
        }

        public string Path => this.path;

        public SettingScope Scope => this.scope;

        public Type ValueType => this.valueType;

        public SettingConverter Converter => this.converter;

        /// <summary>
        /// True when the default is computed on first use; clones then keep it uncomputed.
        /// </summary>
        public bool IsDefaultValueLazy => this.isDefaultValueLazy;

        public Lazy<object?> DefaultValueLazy => this.defaultValueLazy;

        /// <summary>
        /// Reading this forces the lazy default to be computed.
        /// </summary>
        public object? DefaultValue => this.defaultValueLazy.Value;

        public object? Value
        {
            // The lock spans the load, so concurrent first reads hit storage once, and later reads
            // return the cache until Attach clears it.
            get
            {
                lock (this.sync)
                {
                    if (!this.isValueLoaded)
                    {
                        this.value = LoadValue();
                        this.isValueLoaded = true;
                    }

                    return this.value;
                }
            }

            set => SetValue(value);
        }

        /// <summary>
        /// A setting is read-only when a system-wide value overrides the user's
        /// (CurrentUserWithSystemWideOverride), or when it lives only in the system-wide hive and
        /// that cannot be written.
        /// </summary>
        public bool IsReadOnly
        {
            // Example: under CurrentUserWithSystemWideOverride, a valid system-wide value makes
            // this true. A system-wide value that fails conversion or validation is ignored, so it
            // gives false.
            get
            {
                SettingsStorageHandler? storage = this.container?.StorageHandler;

                if (storage is null)
                {
                    return false;
                }

                switch (this.scope)
                {
                    case SettingScope.CurrentUserWithSystemWideOverride:
                        return TryLoadFrom(storage, SettingsHive.SystemWide, out _);

                    case SettingScope.SystemWide:
                        return !storage.QueryCanSetSystemWideValue();

                    default:
                        return false;
                }
            }
        }

        public event EventHandler? ValueChanged;

        public Setting Clone() => OnClone();

        protected abstract Setting OnClone();

        public bool IsValueValid(object? potentialValue) => OnValidateValue(potentialValue);

        public void Reset() => this.Value = this.DefaultValue;

        private protected abstract bool OnValidateValue(object? potentialValue);

        private protected abstract bool AreValuesEqual(object? value1, object? value2);

        private protected abstract void RaiseValueChangedT(object? oldValue, object? newValue);

        /// <summary>
        /// Called by the container when the setting is registered; a setting belongs to one
        /// container.
        /// </summary>
        internal void Attach(SettingsContainer container)
        {
            lock (this.sync)
            {
                // Attaching again to the same container is allowed and just resets the cache; a
                // different container throws.
                if (this.container is not null && !ReferenceEquals(this.container, container))
                {
                    throw new InvalidOperationException($"The setting '{this.path}' already belongs to a container");
                }

                this.container = container;
                // Forces the next read to load from the new container's storage instead of
                // returning a value cached earlier.
                this.isValueLoaded = false;
            }
        }

        /// <summary>
        /// The order is the priority. For SystemWideWithCurrentUserOverride, a valid current-user
        /// value is found first and hides the system-wide one.
        /// </summary>
        private IEnumerable<SettingsHive> GetReadHives()
        {
            switch (this.scope)
            {
                case SettingScope.CurrentUser:
                    return [SettingsHive.CurrentUser];

                case SettingScope.CurrentUserWithSystemWideOverride:
                    return [SettingsHive.SystemWide, SettingsHive.CurrentUser];

                case SettingScope.SystemWide:
                    return [SettingsHive.SystemWide];

                case SettingScope.SystemWideWithCurrentUserOverride:
                    return [SettingsHive.CurrentUser, SettingsHive.SystemWide];

                default:
                    throw new InvalidOperationException($"Unknown scope {this.scope}");
            }
        }

        private SettingsHive GetWriteHive()
        {
            // Only the SystemWide scope writes system-wide. Both override scopes write to the
            // current user, which under CurrentUserWithSystemWideOverride a system-wide value may
            // still hide.
            return this.scope == SettingScope.SystemWide ? SettingsHive.SystemWide : SettingsHive.CurrentUser;
        }

        private bool TryLoadFrom(SettingsStorageHandler storage, SettingsHive hive, out object? loaded)
        {
            loaded = null;

            if (!storage.TryGet(hive, this.path, out string? storageValue))
            {
                return false;
            }

            object? candidate;

            // Only these exception types mark a stored string as unreadable; any other exception
            // from the converter reaches the caller.
            try
            {
                candidate = this.converter.ConvertFromStorage(this.valueType, storageValue);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException || ex is NotSupportedException || ex is InvalidCastException)
            {
                return false;
            }

            // A string that converts but fails the subclass check is treated like a missing one,
            // so the next hive is tried.
            if (!OnValidateValue(candidate))
            {
                return false;
            }

            loaded = candidate;
            return true;
        }

        private object? LoadValue()
        {
            SettingsStorageHandler? storage = this.container?.StorageHandler;

            if (storage is not null)
            {
                foreach (SettingsHive hive in GetReadHives())
                {
                    if (TryLoadFrom(storage, hive, out object? loaded))
                    {
                        return loaded;
                    }
                }
            }

            // Reached with no storage, or when every read hive is missing, unreadable or invalid.
            return this.DefaultValue;
        }

        /// <summary>
        /// An invalid value throws ArgumentOutOfRangeException and a read-only setting throws
        /// ReadOnlyException. An equal value changes nothing; a new one is written to storage and
        /// ValueChanged is raised.
        /// </summary>
        private void SetValue(object? newValue)
        {
            // Both checks run before the lock is taken. An invalid value reports
            // ArgumentOutOfRangeException even when the setting is also read-only.
            if (!OnValidateValue(newValue))
            {
                throw new ArgumentOutOfRangeException(nameof(newValue), newValue, $"The value is not valid for the setting '{this.path}'");
            }

            if (this.IsReadOnly)
            {
                throw new ReadOnlyException($"The setting '{this.path}' is read-only");
            }

            object? oldValue;

            lock (this.sync)
            {
                // The lock is reentrant, so reading Value here is allowed. It loads the stored
                // value first if needed, so the comparison is against storage rather than the
                // default.
                oldValue = this.Value;

                // An equal value stops here: nothing is written and no event is raised.
                if (AreValuesEqual(oldValue, newValue))
                {
                    return;
                }

                this.value = newValue;
                this.isValueLoaded = true;

                SettingsStorageHandler? storage = this.container?.StorageHandler;
                // The boolean result of TrySet is not checked, so the cached value holds newValue
                // whether or not the write succeeds.
                storage?.TrySet(GetWriteHive(), this.path, this.converter.ConvertToStorage(this.valueType, newValue));
            }

            // Runs outside the lock. The untyped event fires first, then the subclass's typed one.
            ValueChanged?.Invoke(this, EventArgs.Empty);
            RaiseValueChangedT(oldValue, newValue);
        }

        /// <summary>
        /// The null-forgiving operator only silences the nullable warning; a null default is still
        /// returned as null.
        /// </summary>
        object ISetting.DefaultValue => this.DefaultValue!;

        /// <summary>
        /// Reads Value, so calling this on an unloaded setting loads it from storage.
        /// </summary>
        public override string ToString() => $"{this.path} = {this.Value}";
    }
}
