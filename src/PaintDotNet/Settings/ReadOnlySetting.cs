/*
 * Wraps an existing Setting<T> as a read-only ISetting<T>: default, value, path and type are read
 * live from the wrapped setting, while both the typed and untyped Value setters throw
 * ReadOnlyException.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Settings
{
    internal sealed class ReadOnlySetting<T>
        : ISetting<T>
        , IInternalImpl
    {
        private readonly Setting<T> setting;

        public ReadOnlySetting(Setting<T> setting)
        {
            Validate.IsNotNull(setting, nameof(setting));

            // Only the reference is kept, so later changes to the wrapped setting show through
            // Value on the next read.
            this.setting = setting;
        }

        public T DefaultValue => setting.DefaultValue;

        public T Value
        {
            get => setting.Value;

            set
            {
                throw new ReadOnlyException();
            }
        }

        object ISetting.DefaultValue => ((ISetting)setting).DefaultValue;

        public bool IsReadOnly => true;

        public string Path => setting.Path;

        object? ISetting.Value
        {
            get => ((ISetting)setting).Value;

            set
            {
                throw new ReadOnlyException();
            }
        }

        public Type ValueType => setting.ValueType;

        /// <summary>
        /// Empty body; the method exists only to fulfil the IInternalImpl interface.
        /// </summary>
        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
