using System;

namespace PaintDotNet.Gdi;

/// <summary>
/// The dwFlags of EnumDisplayDevicesW (the EDD_* flags of winuser.h), as GdiDisplayDevice.Get
/// passes them.
/// </summary>
[Flags]
internal enum GdiEnumDisplayDevicesOptions
{
    None = 0,
}
