/*
 * Declares device-removed event registration: RegisterDeviceRemovedEvent returns a cookie, which
 * UnregisterDeviceRemovedEvent takes back to end that registration.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11Device4Proxy.cs.
internal interface ID3D11Device4
    : ID3D11Device1, ID3D11Device, IInternalImpl
{
    uint RegisterDeviceRemovedEvent(SafeHandle handle);

    void UnregisterDeviceRemovedEvent(uint cookie);
}
