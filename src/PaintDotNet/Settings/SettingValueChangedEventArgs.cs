/*
 * Holds a setting's value from before a change and its value after, both fixed when the object is
 * built.
 */
using System;

namespace PaintDotNet.Settings
{
    internal sealed class SettingValueChangedEventArgs<T>
        : EventArgs
    {
        public T OldValue { get; }

        public T NewValue { get; }

        public SettingValueChangedEventArgs(T oldValue, T newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }
    }
}
