using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace PaintDotNet.Shell;

/// <summary>
/// The shell's services to the dialogs and controls: opening a web address in the user's browser
/// and the paths of the user's and the system's known folders.
/// </summary>
internal static class ShellUtil
{
    /// <summary>
    /// Opens the address with the program the shell associates with it (the default browser for
    /// http and https, the Settings app for ms-settings:). owner is the window the request comes
    /// from, for any message about the failure.
    /// </summary>
    public static void LaunchUrl(IWin32Window? owner, string url)
    {
        ArgumentNullException.ThrowIfNull(url);

        try
        {
            using Process? process = Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException or PlatformNotSupportedException)
        {
            MessageBox.Show(owner, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The path of the known folder; with create, a missing folder is created first, otherwise
    /// the path is given whether or not the folder exists.
    /// </summary>
    public static string GetVirtualPath(VirtualFolderName folderName, bool create)
    {
        Environment.SpecialFolder specialFolder = folderName switch
        {
            VirtualFolderName.UserDesktop => Environment.SpecialFolder.DesktopDirectory,
            VirtualFolderName.UserDocuments => Environment.SpecialFolder.MyDocuments,
            VirtualFolderName.UserPictures => Environment.SpecialFolder.MyPictures,
            VirtualFolderName.UserLocalAppData => Environment.SpecialFolder.LocalApplicationData,
            VirtualFolderName.UserRoamingAppData => Environment.SpecialFolder.ApplicationData,
            VirtualFolderName.SystemProgramFiles => Environment.SpecialFolder.ProgramFiles,
            VirtualFolderName.SystemFonts => Environment.SpecialFolder.Fonts,
            _ => throw new ArgumentOutOfRangeException(nameof(folderName))
        };

        return Environment.GetFolderPath(
            specialFolder,
            create ? Environment.SpecialFolderOption.Create : Environment.SpecialFolderOption.DoNotVerify);
    }
}
