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
    /// message box over <paramref name="owner"/>.
    /// </summary>
    public void LaunchUrl(IWin32Window? owner, string url)
    {
        ShellUtil.LaunchUrl(owner, url);
    }
}
