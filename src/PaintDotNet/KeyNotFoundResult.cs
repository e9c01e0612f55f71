/*
 * Declares a three-value public enum for callers to choose among.
 */
using System.Windows.Forms;

namespace PaintDotNet
{
    /// <summary>
    /// Members get implicit values 0, 1 and 2 in order.
    /// </summary>
    public enum KeyNotFoundResult
    {
        ReturnNull,
        ThrowException,
        ReturnEmpty
    }
}
