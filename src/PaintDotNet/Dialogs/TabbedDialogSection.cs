using PaintDotNet.Resources;
using System;

namespace PaintDotNet.Dialogs
{
    /// <summary>
    /// One section of a TabbedDialog: its name and icon in the list on the left, and the page
    /// shown for it, made on first use by OnCreateUI.
    /// </summary>
    internal abstract class TabbedDialogSection
    {
        private readonly string displayName;
        private readonly UIImageResource iconResource;

        protected TabbedDialogSection(string displayName, UIImageResource iconResource)
        {
            ArgumentNullException.ThrowIfNull(displayName);
            ArgumentNullException.ThrowIfNull(iconResource);

            this.displayName = displayName;
            this.iconResource = iconResource;
        }

        public string DisplayName => this.displayName;

        public UIImageResource IconResource => this.iconResource;

        /// <summary>
        /// A new page on each call; the dialog keeps the one it shows.
        /// </summary>
        public TabbedDialogPage CreateUI() => OnCreateUI();

        protected abstract TabbedDialogPage OnCreateUI();

        public override string ToString() => this.displayName;
    }
}
