/*
 * Defines the exception raised for Direct2D1Error.EffectIsNotRegistered, so that case can be
 * caught by type. Each public constructor forwards that fixed error value to Direct2D1Exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class EffectIsNotRegisteredException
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

    /// <summary>
    /// Deserialization goes entirely through the base; this constructor supplies no error value of
    /// its own.
    /// </summary>
    protected EffectIsNotRegisteredException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
