/*
 * Profile scope; SystemWide is zero, so default(enum) means system-wide.
 */
namespace PaintDotNet.Wcs
{
    internal enum WcsProfileManagementScope
    {
        CurrentUser = 0x00000001,
        SystemWide = 0x00000000,
    }
}
