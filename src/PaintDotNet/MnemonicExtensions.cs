using System.Text;

namespace PaintDotNet
{
    internal static class MnemonicExtensions
    {
        /// <summary>
        /// The text of a menu or button label without its mnemonic marks: "&amp;Reset" gives "Reset",
        /// and a doubled "&amp;&amp;" (a literal ampersand) gives "&amp;".
        /// </summary>
        public static string RemoveMnemonic(this string text)
        {
            StringBuilder result = new(text.Length);

            for (int i = 0; i < text.Length; ++i)
            {
                if (text[i] == '&' && i + 1 < text.Length)
                {
                    ++i;
                }

                result.Append(text[i]);
            }

            return result.ToString();
        }
    }
}
