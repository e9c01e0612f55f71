// Namespaces that files of the Direct3D 11, DirectWrite, DXGI and imaging wrappers import
// (ID3D11Texture2D.cs, DirectWrite/Interfaces.cs, WICImageEncoder.cs, DxgiAdapter.cs, and
// DeviceContextHandler.cs, ImagingFactoryWrapper.cs, GdiPaint.cs of parts 011, 008, 022) but from
// which they use no member yet; declared here so those imports resolve.

namespace PaintDotNet.Direct3D11.Interop
{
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
