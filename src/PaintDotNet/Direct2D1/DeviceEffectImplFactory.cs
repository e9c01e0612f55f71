namespace PaintDotNet.Direct2D1;

/// <summary>
/// Makes a new implementation object each time Direct2D creates an instance of a registered
/// custom effect.
/// </summary>
internal delegate IDeviceEffectImpl DeviceEffectImplFactory();
