/*
 * Declares a boolean property-bag key for a BMP encoder option, named after its own property.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    public static class BmpEncoderOptions
    {
        public static PropertyBagKey<bool> EnableV5Header32bppBGRA { get; } =
            PropertyBagKey.Create<bool, bool>(nameof(EnableV5Header32bppBGRA));
    }
}
