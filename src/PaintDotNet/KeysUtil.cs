/*
 * Maps an ASCII letter of either case, or a digit, to its Keys value through the enum's
 * consecutive A–Z and D0–D9 runs. For example, 'c' gives Keys.C and '7' gives Keys.D7; any other
 * character gives Keys.None.
 */
using System.Windows.Forms;

namespace PaintDotNet
{
    internal static class KeysUtil
    {
        public static Keys FromLetterOrDigitChar(char c)
        {
            if (c >= 'a' && c <= 'z')
            {
                return (Keys)((int)Keys.A + (c - 'a'));
            }
            else if (c >= 'A' && c <= 'Z')
            {
                return (Keys)((int)Keys.A + (c - 'A'));
            }
            else if (c >= '0' && c <= '9')
            {
                return (Keys)((int)Keys.D0 + (c - '0'));
            }
            else
            {
                return Keys.None;
            }
        }
    }
}
