/*
 * Tests whether a key, with any modifiers masked off, is one of the four arrow keys, so Shift+Up
 * also counts.
 */
using System.Windows.Forms;

namespace PaintDotNet
{
    internal static class KeysExtensions
    {
        public static bool IsArrowKey(this Keys keyData)
        {
            Keys onlyKeyData = keyData & Keys.KeyCode;

            switch (onlyKeyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }

            return false;
        }
    }
}
