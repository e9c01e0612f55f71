using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Wraps an ID3D11Device4 so that every member first checks that this wrapper has not been released
/// and then forwards to the wrapped object with the arguments unchanged. Members from base
/// interfaces are reached by casting InnerRef up to the interface that declares them.
/// </summary>
internal interface ID3D11Device4
    : ID3D11Device1, ID3D11Device, IInternalImpl
{
    uint RegisterDeviceRemovedEvent(SafeHandle handle);

    void UnregisterDeviceRemovedEvent(uint cookie);
}
