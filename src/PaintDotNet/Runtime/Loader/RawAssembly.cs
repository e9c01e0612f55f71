namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// An assembly's image as bytes, read (and possibly rewritten) from the file at AssemblyPath, for
/// loading with ILoadContext.LoadFromStream instead of from the file itself.
/// </summary>
internal abstract class RawAssembly
{
    protected RawAssembly(string assemblyPath)
    {
        ArgumentException.ThrowIfNullOrEmpty(assemblyPath);
        this.AssemblyPath = assemblyPath;
    }

    public string AssemblyPath { get; }

    /// <summary>
    /// The assembly image; callers must not modify the returned array.
    /// </summary>
    public abstract byte[] GetBytes();
}
