/*
 * Property-bag key for the boolean BMP encoder option EnableV5Header32bppBGRA.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal static class BmpEncoderOptions
    {
        public static readonly PropertyBagKey<bool> EnableV5Header32bppBGRA = PropertyBagKey.Create<bool, bool>(nameof(EnableV5Header32bppBGRA));
    }
}
