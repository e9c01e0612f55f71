/*
 * Profile option, flag and attribute values; the two [Flags] enums combine by OR, with Default and
 * None as zero.
 */
using System;

namespace PaintDotNet.Wcs
{
    [Flags]
    internal enum WcsProfileOptions
    {
        Default = 0x00000000,
        IccOnly = 0x00010000
    }

    [Flags]
    internal enum WcsProfileFlags
    {
        None = 0x00000000,
        EmbeddedProfile = 0x00000001,
        DependentOnData = 0x00000002
    }

    internal enum WcsProfileAttribute
    {
        Transparency = 0x00000001, // Transparency
        Matte = 0x00000002, // Matte or glossy
    }
}
