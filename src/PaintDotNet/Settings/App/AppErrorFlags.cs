/*
 * Flags recording why hardware acceleration was turned off: an access violation while creating the
 * window device context, or running out of video memory.
 */
using System;

namespace PaintDotNet.Settings.App;

[Flags]
internal enum AppErrorFlags
{
    None = 0x00,

    DisabledHardwareAccelerationDueToCreateHwndDeviceContextAccessViolation = 0x01,
    DisabledHardwareAccelerationDueToOutOfVideoMemoryException = 0x02,
}
