using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal partial class DxgiAdapter
{
    /// <summary>
    /// Whether the adapter's driver supports the device interface with that id (for DXGI 1.1 and
    /// later only Direct3D 10 interfaces answer): the user-mode driver version when it does, null
    /// when it does not. Other failures throw.
    /// </summary>
    public unsafe long? CheckInterfaceSupport(in Guid interfaceName)
    {
        using var self = AcquireSelfHandle();
        Guid guid = interfaceName;
        LARGE_INTEGER umdVersion;
        HRESULT hr = self.pDXGIAdapter->CheckInterfaceSupport(&guid, &umdVersion);
        if (hr.Value == (int)DxgiError.Unsupported)
        {
            return null;
        }

        hr.ThrowOnError();
        return umdVersion.QuadPart;
    }
}
