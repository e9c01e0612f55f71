/*
 * System font set proxy. Each constructor ends at the internal one, which asks a factory for the
 * system fonts and wraps the result with the SkipKernel and SkipUser options.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;

namespace PaintDotNet.DirectWrite
{
    [SuppressMessage("Design", "CA1050:Declare types in namespaces", Justification = "Intentional")]
    internal sealed class SystemFonts
        : SystemFontsProxy
    {
        public SystemFonts()
            : this(true)
        {
        }

        /// <summary>
        /// Uses DirectWriteFactory0.Instance as the factory. The parameterless constructor passes
        /// true for refresh.
        /// </summary>
        public SystemFonts(bool refresh)
            : this(
                DirectWriteFactory0.Instance,
                refresh)
        {
        }

        /// <summary>
        /// The factory call happens while the constructor arguments are evaluated, so any exception
        /// it throws leaves no proxy behind.
        /// </summary>
        internal SystemFonts(
            IDirectWriteFactory factory,
            bool refresh)
            : base(
                factory.GetSystemFonts(refresh),
                ObjectRefProxyOptions.SkipKernel | ObjectRefProxyOptions.SkipUser)
        {
        }
    }
}
