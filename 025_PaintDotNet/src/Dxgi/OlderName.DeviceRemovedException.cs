// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// DXGI_ERROR_DEVICE_REMOVED: the newer generation calls its exception DxgiDeviceRemovedException.
global using DeviceRemovedException = PaintDotNet.Dxgi.DxgiDeviceRemovedException;
