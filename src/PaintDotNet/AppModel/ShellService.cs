using PaintDotNet.Shell;
using System.Windows.Forms;

namespace PaintDotNet.AppModel;

/// <summary>
/// The shell as a service of the program: the settings pages open the Settings app's pages
/// (ms-settings:display, ms-settings:pen) through it, as they open web addresses.
/// </summary>
internal sealed class ShellService
{
    public static ShellService Instance { get; } = new();

    private ShellService()
    {
    }

    /// <summary>
    /// Opens the address with the program the shell associates with it; a failure is shown in a
    /// message box over <paramref name="owner"/> when <paramref name="showErrors"/>, else it is
    /// only written to the trace.
    /// </summary>
    public void LaunchUrl(IWin32Window? owner, string url, bool showErrors = true)
    {
        if (showErrors)
        {
            ShellUtil.LaunchUrl(owner, url);
            return;
        }

        try
        {
            using System.Diagnostics.Process? process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException or PlatformNotSupportedException)
        {
            System.Diagnostics.Trace.WriteLine(ex);
        }
    }
}
