using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// The numeric spin box that <see cref="PdnNumericUpDown"/> builds on: a
    /// <see cref="NumericUpDown"/>, whose value, bounds, text and edit parsing its subclass and
    /// callers use as they are.
    /// </summary>
    internal class PdnNumericSpin
        : NumericUpDown
    {
    }
}
