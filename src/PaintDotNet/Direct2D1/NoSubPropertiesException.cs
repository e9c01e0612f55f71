/*
 * Reports the NoSubProperties error as a sealed Direct2D1Exception. Every constructor fixes that
 * error code and optionally forwards a message and an inner exception to the base.
 */
using System;

namespace PaintDotNet.Direct2D1;

public sealed class NoSubPropertiesException : Direct2D1Exception
{
    public NoSubPropertiesException()
        : base(Direct2D1Error.NoSubProperties)
    {
    }

    public NoSubPropertiesException(string? message)
        : base(Direct2D1Error.NoSubProperties, message)
    {
    }

    public NoSubPropertiesException(Exception? innerException)
        : base(Direct2D1Error.NoSubProperties, innerException)
    {
    }

    public NoSubPropertiesException(string? message, Exception? innerException)
        : base(Direct2D1Error.NoSubProperties, message, innerException)
    {
    }
}
