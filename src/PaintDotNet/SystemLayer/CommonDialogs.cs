/*
 * Factory that returns a new classic open or save dialog on each call, typed only as its
 * interface.
 */
#nullable enable

using PaintDotNet.Shell;

namespace PaintDotNet.SystemLayer;

internal static class CommonDialogs
{
    public static IFileOpenDialog CreateFileOpenDialog()
    {
        return new ClassicFileOpenDialog();
    }

    public static IFileSaveDialog CreateFileSaveDialog()
    {
        return new ClassicFileSaveDialog();
    }
}
