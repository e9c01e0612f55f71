/*
 * Named user and system folders, numbered from 0 in declaration order.
 */
using System.Drawing;

namespace PaintDotNet.SystemLayer
{
    internal enum VirtualFolderName
    {
        UserDesktop = 0,
        UserDocuments = 1,
        UserPictures = 2,
        UserLocalAppData = 3,
        UserRoamingAppData = 4,
        SystemProgramFiles = 5,
        SystemFonts = 6
    }
}
