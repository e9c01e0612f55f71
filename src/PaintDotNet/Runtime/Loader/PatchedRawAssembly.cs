using System.Threading;

namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// A raw assembly whose image is made once, on first use, by OnCreateRawAssembly (which reads
/// AssemblyPath and patches it), and then kept, so loading it again does not patch it again.
/// </summary>
internal abstract class PatchedRawAssembly
    : RawAssembly
{
    private readonly Lazy<byte[]> rawAssembly;

    protected PatchedRawAssembly(string assemblyPath)
        : base(assemblyPath)
    {
        this.rawAssembly = new Lazy<byte[]>(OnCreateRawAssembly, LazyThreadSafetyMode.ExecutionAndPublication);
    }

    protected abstract byte[] OnCreateRawAssembly();

    public sealed override byte[] GetBytes()
    {
        return this.rawAssembly.Value;
    }
}
