/*
 * A sealed exception for the NoHardwareDevice error. The four constructors differ only in whether
 * they forward a message, an inner exception or both, and all supply that same error code.
 */
using System;

namespace PaintDotNet.Direct2D1;

public sealed class NoHardwareDeviceException : Direct2D1Exception
{
    public NoHardwareDeviceException()
        : base(Direct2D1Error.NoHardwareDevice)
    {
    }

    public NoHardwareDeviceException(string? message)
        : base(Direct2D1Error.NoHardwareDevice, message)
    {
    }

    public NoHardwareDeviceException(Exception? innerException)
        : base(Direct2D1Error.NoHardwareDevice, innerException)
    {
    }

    public NoHardwareDeviceException(string? message, Exception? innerException)
        : base(Direct2D1Error.NoHardwareDevice, message, innerException)
    {
    }
}
