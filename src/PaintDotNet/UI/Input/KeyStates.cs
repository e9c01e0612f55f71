/*
 * Key state flags; Down is the one bit defined besides None.
 */
using System;

namespace PaintDotNet.UI.Input
{
    [Flags]
    internal enum KeyStates
    {
        None = 0,
        Down = 1
    }
}
