namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// A load context used only to inspect assemblies (which types they hold), not to run them.
/// </summary>
internal interface IMetadataLoadContext
    : ILoadContext
{
}
