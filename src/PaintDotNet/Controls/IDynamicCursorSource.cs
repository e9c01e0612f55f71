using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// The source of a cursor that changes (its look, its size); a control showing it is given the
    /// new cursor on each <see cref="Changed"/>, which may be raised on any thread.
    /// </summary>
    internal interface IDynamicCursorSource
    {
        Cursor WinFormsCursor { get; }

        event EventHandler Changed;
    }
}
