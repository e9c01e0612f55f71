/*
 * Event arguments that carry only a Handled flag, kept in the single value slot of the generic
 * base.
 */
#nullable enable

using System;

namespace PaintDotNet.Input
{
    internal sealed class InputEventArgs
        : PooledEventArgs<InputEventArgs, bool>,
          IInputEventArgs,
          ICloneable
    {
        /// <summary>
        /// The parameterless Get starts every new instance with Handled set to false.
        /// </summary>
        public static InputEventArgs Get() => Get(false);

        public bool Handled { get => this.Value1; set => this.Value1 = value; }
    }
}
