/*
 * Wraps a file type host so that its services come from an AvifFileTypeServiceProvider layered
 * over the inner host's services, built once at construction.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.FileTypes.Avif;

namespace PaintDotNet.FileTypes;

internal sealed class AvifFileTypeHost : IFileTypeHost
{
    private readonly IFileTypeHost innerHost;
    private readonly IFileTypeServiceProvider services;

    public AvifFileTypeHost(IFileTypeHost innerHost)
    {
        this.innerHost = Validate.IsNotNull(innerHost);
        this.services = new AvifFileTypeServiceProvider(this.innerHost.Services);
    }

    public IFileTypeServiceProvider Services => this.services;
}
