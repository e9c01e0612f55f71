/*
 * Numeric codes for shutting down or logging off and for saying why: a major reason, a minor
 * reason and a shutdown type, each backed by long.
 */
using System;

namespace PaintDotNet.SystemLayer
{
    /// <summary>
    /// Major reasons sit in the upper bits (0x00010000 to 0x00060000), so they don't overlap minor
    /// reasons, which stay at or below 0x000000FF.
    /// </summary>
    internal enum ShutdownReasonMajor
        : long
    {
        Application = 0x00040000,
        Hardware = 0x00010000,
        OperatingSystem = 0x00020000,
        Other = 0x00000000,
        Power = 0x00060000,
        Software = 0x00030000,
        System = 0x00050000
    }

    internal enum ShutdownType
        : long
    {
        /// <summary>
        /// LogOff is zero, so it is what an unset ShutdownType holds.
        /// </summary>
        LogOff = 0x00000000,
        PowerOff = 0x00000008,
        Reboot = 0x00000002
    }

    [Flags]
    internal enum ShutdownReasonMinor
        : long
    {
        Other = 0x00000000,

        /// <summary>
        /// None is 0x000000FF, the largest minor value here, and differs from Other, which is zero.
        /// </summary>
        None = 0x000000FF, // 255
        BlueScreen = 0x0000000F, // 15
        CordUnplugged = 0x0000000B, // 11
        Disk = 0x00000007, // 7
        Environment = 0x0000000C, // 12
        HardwareDriver = 0x0000000D, // 13
        HotFix = 0x00000011, // 17
        HotFixUninstall = 0x00000017, // 23
        Hung = 0x00000005, // 5
        Installation = 0x00000002, // 2
        Maintenance = 0x00000001, // 1
        MMC = 0x00000019, // 25
        NetworkCard = 0x00000009, // 9
        NetworkConnectivity = 0x00000014, // 20
        OtherDriver = 0x0000000E, // 14

        PowerSupply = 0x0000000A, // 10
        Processor = 0x00000008, // 8
        Reconfig = 0x00000004, // 4
        Security = 0x00000013, // 19
        SecurityFix = 0x00000012, // 18
        SecurityFixUninstall = 0x00000018, // 24
        ServicePack = 0x00000010, // 16
        ServicePackUninstall = 0x00000016, // 22
        SystemRestore = 0x0000001A, // 26
        TerminalServices = 0x00000020, // 32
        Upgrade = 0x00000003, // 3
        Unstable = 0x00000006, // 6
        WMI = 0x00000015, // 21
    }
}
