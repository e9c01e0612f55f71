using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception caused by an invalid internal graph configuration.
/// </summary>
/// <remarks>
/// Caused by: ID2D1DeviceContext::Draw
/// 
/// Example: This error is internal to the effect graph and usually only results from a bug.
/// </remarks>
public sealed class InvalidInternalGraphConfigurationException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor tags the exception with Direct2D1Error.InvalidInternalGraphConfiguration.
    /// Unlike InvalidGraphConfigurationException, this type has no default message.
    /// </summary>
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
}
