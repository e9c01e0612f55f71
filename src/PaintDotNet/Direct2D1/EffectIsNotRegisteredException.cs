/*
 * An exception raised when an effect is not registered. Every constructor passes the fixed
 * EffectIsNotRegistered error code to the Direct2D1Exception base, together with the optional
 * message and inner exception.
 */
using System;

namespace PaintDotNet.Direct2D1;

public sealed class EffectIsNotRegisteredException
    : Direct2D1Exception
{
    public EffectIsNotRegisteredException()
        : base(Direct2D1Error.EffectIsNotRegistered)
    {
    }

    public EffectIsNotRegisteredException(string message)
        : base(Direct2D1Error.EffectIsNotRegistered, message)
    {
    }

    public EffectIsNotRegisteredException(Exception innerException)
        : base(Direct2D1Error.EffectIsNotRegistered, innerException)
    {
    }

    public EffectIsNotRegisteredException(string message, Exception innerException)
        : base(Direct2D1Error.EffectIsNotRegistered, message, innerException)
    {
    }
}
