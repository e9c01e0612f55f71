global using DeviceRemovedException = PaintDotNet.Dxgi.DxgiDeviceRemovedException; // DXGI_ERROR_DEVICE_REMOVED: the newer generation calls its exception DxgiDeviceRemovedException
