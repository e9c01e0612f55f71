/*
 * Wraps an IFileTypeFactory so it can be used where an IFileTypeFactory2 is expected, forwarding
 * the call to the wrapped factory.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet;

internal static class FileTypeFactoryExtensions
{
    public static IFileTypeFactory2 AsFileTypeFactory2(this IFileTypeFactory factory)
    {
        return new FileTypeFactory1As2Wrapper(factory);
    }

    private sealed class FileTypeFactory1As2Wrapper(IFileTypeFactory factory1)
        : IFileTypeFactory2
    {
        private readonly IFileTypeFactory factory1 = Validate.IsNotNull(factory1);

        /// <summary>
        /// The host must be non-null, but it isn't passed on, because the wrapped factory's method
        /// takes no host.
        /// </summary>
        public FileType[] GetFileTypeInstances(IFileTypeHost host)
        {
            _ = Validate.IsNotNull(host);
            return factory1.GetFileTypeInstances();
        }
    }
}
