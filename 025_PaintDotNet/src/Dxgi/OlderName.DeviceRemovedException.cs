// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the newer generation's exception for DXGI_ERROR_DEVICE_REMOVED; it is pointed at
// that type rather than written a second time.
global using DeviceRemovedException = PaintDotNet.Dxgi.DxgiDeviceRemovedException;
