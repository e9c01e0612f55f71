/*
 * Base for input event arguments: they can be cloned, and they carry a Handled flag that handlers
 * set and read.
 */
using System;

namespace PaintDotNet.Input
{
    internal interface IInputEventArgs
        : ICloneable
    {
        bool Handled { get; set; }
    }
}
