namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// Selects how a dialog is meant to produce the help window content.
    /// </summary>
    public enum WindowHelpContentType
    {
        /// <summary>
        /// The effect does not request any help user interface.
        /// </summary>
        None,

        /// <summary>
        /// The effect will return a simple string for the text content, to use as <see cref="System.Windows.Forms.Control.Text"/> for a help control.
        /// </summary>
        PlainText,

        /// <summary>
        /// The effect opts to implement a custom handler to generate a completely custom help control on the fly, after the dialog is constructed.
        /// This requires that the ManagedConfigDialog (wrapping your effect) exports a method with a signature like:
        /// <c>void OnWindowHelpButtonClicked(object sender, EventArgs e)</c>
        /// </summary>
        CustomViaCallback,
    }
}
