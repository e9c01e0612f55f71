/*
 * Wraps a setting's current value in event args, storing it in the generic base class's first
 * value slot and reading it back as CurrentValue.
 */
namespace PaintDotNet.Settings
{
    internal sealed class SettingValueEditingEventArgs<TValue>
        : PooledEventArgs<SettingValueEditingEventArgs<TValue>, TValue>
    {
        public TValue CurrentValue => this.Value1;

        public static SettingValueEditingEventArgs<TValue> Get(TValue currentValue) => Get(value1: currentValue);
    }
}
