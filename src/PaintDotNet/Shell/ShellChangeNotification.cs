/*
 * Shell change-event codes, each a single bit matching the SHCNE constant beside it.
 */
namespace PaintDotNet.Shell
{
    internal enum ShellChangeNotification
        : int
    {
        CreateItem = 0x00000002, // SHCNE_CREATE
        RenameItem = 0x00000001, // SHCNE_RENAMEITEM
        DeleteItem = 0x00000004, // SHCNE_DELETE
        UpdateItem = 0x00002000, // SHCNE_UPDATEITEM
    }
}
