using System;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// Provides data for processing a command key.
/// </summary>
internal sealed class ProcessCmdKeyEventArgs
    : EventArgs
{
    /// <summary>
    /// Mutable so that handlers can mark the key as consumed, while the key data itself stays
    /// read-only after construction.
    /// </summary>
    private bool handled;
    private Keys keyData;

    /// <summary>
    /// Gets or sets a value indicating whether the key has been handled.
    /// </summary>
    public bool Handled
    {
        get => this.handled;
        set => this.handled = value;
    }

    /// <summary>
    /// Gets a <see cref="Keys"/> representing the key that was pressed, combined with any modifier flags that indicate which
    /// CTRL, SHIFT, and ALT keys were pressed at the same time.
    /// </summary>
    public Keys KeyData => this.keyData;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessCmdKeyEventArgs"/> class.
    /// </summary>
    /// <param name="keyData">A bitwise combination of the <see cref="Keys"/> values.</param>
    /// <param name="handled">Whether the key has already been handled.</param>
    public ProcessCmdKeyEventArgs(Keys keyData, bool handled)
    {
        // Key data is fixed at construction; only the handled flag can change afterwards.
        this.keyData = keyData;
        this.handled = handled;
    }
}
