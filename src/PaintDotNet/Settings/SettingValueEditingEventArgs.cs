/*
 * Event arguments that carry a setting's current value: Get hands the value to the base class's
 * static Get, and CurrentValue reads it back from Value1.
 */
namespace PaintDotNet.Settings
{
    internal sealed class SettingValueEditingEventArgs<TValue>
        : PooledEventArgs<SettingValueEditingEventArgs<TValue>, TValue>
    {
        public static SettingValueEditingEventArgs<TValue> Get(TValue currentValue) => PooledEventArgs<SettingValueEditingEventArgs<TValue>, TValue>.Get(currentValue);

        public TValue CurrentValue => Value1;
    }
}
