namespace PaintDotNet.Direct3D11.Interop
{
    // This namespace and those below are imported by ID3D11Texture2D.cs, DirectWrite/Interfaces.cs,
    // WICImageEncoder.cs, DxgiAdapter.cs, DeviceContextHandler.cs, ImagingFactoryWrapper.cs and
    // GdiPaint.cs, which use no member of them yet.
}

namespace PaintDotNet.DirectWrite.Interop
{
}

namespace PaintDotNet.Gdi.Interop
{
}

namespace PaintDotNet.Imaging.Interop
{
}

namespace PaintDotNet.Direct3D12
{
}
