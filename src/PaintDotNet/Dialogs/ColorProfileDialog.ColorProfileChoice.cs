using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Dialogs
{
    internal sealed partial class ColorProfileDialog
    {
        /// <summary>
        /// Throws unless called on the thread that made the dialog.
        /// </summary>
        private void VerifyAccess() => this.VerifyThreadAccess();

        private sealed partial class ColorProfileChoice
        {
            /// <summary>
            /// Shows the profile under the name <see cref="GetProfileDescription"/> gives it.
            /// </summary>
            public ColorProfileChoice(IColorProfile profile)
            {
                ArgumentNullException.ThrowIfNull(profile);
                this.Profile = profile;
                this.DisplayName = GetProfileDescription(profile);
            }
        }
    }
}
