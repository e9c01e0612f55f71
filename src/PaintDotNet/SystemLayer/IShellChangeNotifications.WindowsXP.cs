/*
 * Shell change event kinds, each a distinct single-bit value.
 */
namespace PaintDotNet.SystemLayer
{
    internal enum ShellChangeNotification
    {
        CreateItem = 0x02,
        DeleteItem = 0x04,
        RenameItem = 0x0001,
        UpdateItem = 0x2000,
    }
}
