/*
 * Answers requests for either of the two IAvifFileTypeStrings interface types with an
 * AvifFileTypeStrings instance, and returns null for any other service type.
 */
using System;
using PaintDotNet.FileTypes.Avif;

namespace PaintDotNet.FileTypes;

internal sealed class AvifFileTypeServiceProvider(IFileTypeServiceProvider innerServices)
    : ChainedFileTypeServiceProviderBase(innerServices)
{
    protected override object? TryCreateService(Type serviceType)
    {
        if (serviceType == typeof(PaintDotNet.FileTypes.Avif.IAvifFileTypeStrings) || serviceType == typeof(PaintDotNet.Avif.IAvifFileTypeStrings))
        {
            // A new instance is made on each request; it holds no fields.
            return new AvifFileTypeStrings();
        }

        return null;
    }
}
