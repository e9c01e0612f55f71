/*
 * Exception type for Direct2D1Error.InsufficientDeviceCapabilities. All public constructors fix
 * the error value passed to Direct2D1Exception, so a catch on this type matches only that case.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class InsufficientDeviceCapabilitiesException
    : Direct2D1Exception
{
    public InsufficientDeviceCapabilitiesException()
        : base(Direct2D1Error.InsufficientDeviceCapabilities)
    {
    }

    public InsufficientDeviceCapabilitiesException(string message)
        : base(Direct2D1Error.InsufficientDeviceCapabilities, message)
    {
    }

    public InsufficientDeviceCapabilitiesException(Exception innerException)
        : base(Direct2D1Error.InsufficientDeviceCapabilities, innerException)
    {
    }

    public InsufficientDeviceCapabilitiesException(string message, Exception innerException)
        : base(Direct2D1Error.InsufficientDeviceCapabilities, message, innerException)
    {
    }

    /// <summary>
    /// Used during deserialization. It forwards info and context to the base and does not set the
    /// error value here.
    /// </summary>
    protected InsufficientDeviceCapabilitiesException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
