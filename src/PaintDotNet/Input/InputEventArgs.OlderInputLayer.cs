/*
 * Pooled event arguments that carry only a Handled flag, stored in Value1; Get returns an instance
 * with it set to false.
 */
using PaintDotNet.SystemLayer.Input;

namespace PaintDotNet.Input
{
    internal sealed class InputEventArgs
        : PooledEventArgs<InputEventArgs, bool>,
          IInputEventArgs
    {
        public static InputEventArgs Get()
        {
            return Get(value1: false);
        }

        public bool Handled
        {
            get => this.Value1;
            set => this.Value1 = value;
        }
    }
}
