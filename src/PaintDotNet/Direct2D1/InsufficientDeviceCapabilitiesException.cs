using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception that is thrown when WIC or Direct2D do not support required features.
/// </summary>
/// <remarks>
/// Caused by: IWICImagingFactory::CreateBitmapFromHBITMAP, IWICImagingFactory::CreateBitmapFromHICON,
/// and IWICImagingFactory::CreateBitmapFromMemory.
/// 
/// Example: Windows may not contain all of the required system components, such as some Windows Server 2008 installations.
/// </remarks>
public sealed class InsufficientDeviceCapabilitiesException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor tags the exception with Direct2D1Error.InsufficientDeviceCapabilities. A
    /// null message or inner exception is passed on to the base type unchanged.
    /// </summary>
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
}
