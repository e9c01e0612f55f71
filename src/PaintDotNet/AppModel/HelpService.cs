/*
 * Composes the help documentation address from a site root and a path template, then opens it
 * through the shell service relative to the given owner window.
 */
using System.Globalization;
using System.Windows.Forms;

namespace PaintDotNet.AppModel
{
    internal sealed class HelpService
    {
        public static HelpService Instance => instance;
        private static readonly HelpService instance = new HelpService();

        public HelpService()
        {
        }

        public void ShowHelp(IWin32Window owner)
        {
            string rootUrl = "https://www.imageeditor.example";
            string format = "{0}/doc/latest/index.html";
            // The invariant culture keeps the composed address the same whatever the user's
            // locale.
            string url = string.Format(CultureInfo.InvariantCulture, format, rootUrl);
            ShellService.Instance.LaunchUrl(owner, url, true);
        }
    }
}
