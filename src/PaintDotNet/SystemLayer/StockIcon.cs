/*
 * Stock icon identifiers; the first group holds the ids under the Windows Forms standard icons
 * region, and the rest carry their shell SIID names in comments.
 */
namespace PaintDotNet.SystemLayer
{
    internal enum StockIcon
        : int
    {
        #region System.Windows.Forms.StandardIcons

        Application = 2,
        Error = 80,
        Information = 79,
        Shield = 77,
        Warning = 78,

        #endregion

        DeviceCamera = 0x00000064, // SIID_DEVICECAMERA
        Find = 0x00000016, // SIID_FIND
        Help = 0x00000017, // SIID_HELP
        Key = 0x00000051, // SIID_KEY
        Printer = 0x00000010, // SIID_PRINTER
        RAM = 0x0000000C, // SIID_RAM
        Software = 0x00000052, // SIID_SOFTWARE
        Users = 0x00000060, // SIID_USERS
    }
}
