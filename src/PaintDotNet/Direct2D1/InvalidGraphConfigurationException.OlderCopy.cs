/*
 * Gives Direct2D1Error.InvalidGraphConfiguration its own exception type. Every public constructor
 * hands that fixed error value to Direct2D1Exception, along with any message or inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class InvalidGraphConfigurationException
    : Direct2D1Exception
{
    public InvalidGraphConfigurationException()
        : base(Direct2D1Error.InvalidGraphConfiguration)
    {
    }

    public InvalidGraphConfigurationException(string message)
        : base(Direct2D1Error.InvalidGraphConfiguration, message)
    {
    }

    public InvalidGraphConfigurationException(Exception innerException)
        : base(Direct2D1Error.InvalidGraphConfiguration, innerException)
    {
    }

    public InvalidGraphConfigurationException(string message, Exception innerException)
        : base(Direct2D1Error.InvalidGraphConfiguration, message, innerException)
    {
    }

    /// <summary>
    /// Deserialization relies on the base alone; no error value is supplied at this level.
    /// </summary>
    protected InvalidGraphConfigurationException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
