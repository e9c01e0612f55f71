/*
 * Exception type for Direct2D1Error.InvalidInternalGraphConfiguration, separate from the
 * InvalidGraphConfiguration type so the two cases can be caught apart. Each public constructor
 * passes this fixed value to Direct2D1Exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class InvalidInternalGraphConfigurationException
    : Direct2D1Exception
{
    public InvalidInternalGraphConfigurationException()
        : base(Direct2D1Error.InvalidInternalGraphConfiguration)
    {
    }

    public InvalidInternalGraphConfigurationException(string message)
        : base(Direct2D1Error.InvalidInternalGraphConfiguration, message)
    {
    }

    public InvalidInternalGraphConfigurationException(Exception innerException)
        : base(Direct2D1Error.InvalidInternalGraphConfiguration, innerException)
    {
    }

    public InvalidInternalGraphConfigurationException(string message, Exception innerException)
        : base(Direct2D1Error.InvalidInternalGraphConfiguration, message, innerException)
    {
    }

    /// <summary>
    /// Restores a serialized instance through the base, setting no error value itself.
    /// </summary>
    protected InvalidInternalGraphConfigurationException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
