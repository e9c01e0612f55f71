/*
 * Internal exception for DxgiError.HardwareProtectionOutOfMemory. Each of its four constructors
 * hands that fixed error code to the DxgiException base, adding a message, an inner exception,
 * both, or neither.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiHardwareProtectionOutOfMemoryException
    : DxgiException
{
    public DxgiHardwareProtectionOutOfMemoryException()
        : base(DxgiError.HardwareProtectionOutOfMemory)
    {
    }

    public DxgiHardwareProtectionOutOfMemoryException(string? message)
        : base(DxgiError.HardwareProtectionOutOfMemory, message)
    {
    }

    public DxgiHardwareProtectionOutOfMemoryException(Exception? innerException)
        : base(DxgiError.HardwareProtectionOutOfMemory, innerException)
    {
    }

    public DxgiHardwareProtectionOutOfMemoryException(string? message, Exception? innerException)
        : base(DxgiError.HardwareProtectionOutOfMemory, message, innerException)
    {
    }
}
