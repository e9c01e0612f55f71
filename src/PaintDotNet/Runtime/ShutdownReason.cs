/*
 * Codes that describe a system shutdown: major reason categories in bits 16 to 18, minor reasons
 * in the low byte, and the shutdown kind. Because major and minor values occupy separate bits, a
 * full reason is their bitwise OR. For example, Application | Upgrade gives 0x00040003. All three
 * enums are backed by 64-bit integers.
 */
using System;

namespace PaintDotNet.Runtime
{
    internal enum ShutdownReasonMajor
        : long
    {
        Application = 0x00040000,
        Hardware    = 0x00010000,
        OperatingSystem = 0x00020000,
        Other       = 0x00000000,
        Power       = 0x00060000,
        Software    = 0x00030000,
        System      = 0x00050000,
    }

    [Flags]
    internal enum ShutdownReasonMinor
        : long
    {
        /// <summary>
        /// None is 0xFF, not zero, because zero is already taken by Other.
        /// </summary>
        None = 0x000000FF,
        Other                 = 0x00000000,
        Maintenance           = 0x00000001,
        Installation          = 0x00000002,
        Upgrade               = 0x00000003,
        Reconfig              = 0x00000004,
        Hung                  = 0x00000005,
        Unstable              = 0x00000006,
        Disk                  = 0x00000007,
        Processor             = 0x00000008,
        NetworkCard           = 0x00000009,
        PowerSupply           = 0x0000000A,
        CordUnplugged         = 0x0000000B,
        Environment           = 0x0000000C,
        HardwareDriver        = 0x0000000D,
        OtherDriver           = 0x0000000E,
        BlueScreen            = 0x0000000F,
        ServicePack           = 0x00000010,
        HotFix                = 0x00000011,
        SecurityFix           = 0x00000012,
        Security              = 0x00000013,
        NetworkConnectivity   = 0x00000014,
        WMI                   = 0x00000015,
        ServicePackUninstall  = 0x00000016,
        HotFixUninstall       = 0x00000017,
        SecurityFixUninstall  = 0x00000018,
        MMC                   = 0x00000019,
        SystemRestore         = 0x0000001A,
        /// <summary>
        /// Values 0x1B to 0x1F are unused; TerminalServices jumps to 0x20.
        /// </summary>
        TerminalServices      = 0x00000020,
    }

    internal enum ShutdownType
        : long
    {
        /// <summary>
        /// LogOff is zero, so it is this type's default value.
        /// </summary>
        LogOff = 0x00000000,
        PowerOff = 0x00000008,
        Reboot = 0x00000002,
    }
}
