using PaintDotNet.Gdi;
using WGD = Windows.Graphics.Display;

namespace PaintDotNet.Display
{
    /// <summary>
    /// Display information from the WinRT display information of the monitor (Windows 11 22H2
    /// and later), which tells high dynamic range, wide colour gamut and standard range apart and
    /// reports when the kind changes.
    /// </summary>
    internal sealed class DisplayInformationWin11v22H2
        : DisplayInformationImpl
    {
        private readonly WGD.DisplayInformation displayInformation;

        public DisplayInformationWin11v22H2(GdiMonitor monitor)
            : base(monitor)
        {
            this.displayInformation = WGD.DisplayInformationInterop.GetForMonitor((nint)monitor);
            this.displayInformation.AdvancedColorInfoChanged += OnAdvancedColorInfoChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.displayInformation.AdvancedColorInfoChanged -= OnAdvancedColorInfoChanged;
            }

            base.Dispose(disposing);
        }

        private void OnAdvancedColorInfoChanged(WGD.DisplayInformation sender, object args)
        {
            UpdateAdvancedColorInfo();
        }

        /// <summary>
        /// The WinRT kinds have the same values as AdvancedColorKind (the DISPLAYCONFIG modes).
        /// </summary>
        protected override AdvancedColorInfo GetAdvancedColorInfo()
        {
            WGD.AdvancedColorInfo info = this.displayInformation.GetAdvancedColorInfo();
            return new AdvancedColorInfo((AdvancedColorKind)(int)info.CurrentAdvancedColorKind, AdvancedColorInfoSource.WinRTDisplayInformation);
        }
    }
}
