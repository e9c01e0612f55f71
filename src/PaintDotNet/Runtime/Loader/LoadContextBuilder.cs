using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;

namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// Describes a load context (its kind, name, whether it can be unloaded, and the resolvers and
/// loaders it asks, in order) and builds it. An assembly context is an
/// <see cref="IAssemblyLoadContext"/>, a metadata context an <see cref="IMetadataLoadContext"/>;
/// both load into an <see cref="AssemblyLoadContext"/> of their own, and what no resolver
/// resolves comes from the default context.
/// </summary>
internal sealed class LoadContextBuilder
{
    private static int nextID;

    public LoadContextType Type { get; set; } = LoadContextType.Assembly;

    public string Name { get; set; } = string.Empty;

    public bool IsCollectible { get; set; }

    /// <summary>Asked in order for the path of a referenced assembly or native library; the first answer wins.</summary>
    public List<IDependencyResolver> DependencyResolvers { get; } = new();

    /// <summary>Asked in order; the first that can load an assembly name loads it.</summary>
    public List<IAssemblyLoader> AssemblyLoaders { get; } = new();

    public ILoadContext Build()
    {
        AssemblyResolver resolver = new(
            new CombinedDependencyResolver(this.DependencyResolvers.ToArray()),
            new CombinedAssemblyLoader(this.AssemblyLoaders.ToArray()));
        int id = Interlocked.Increment(ref nextID);

        return this.Type switch
        {
            LoadContextType.Assembly => new AssemblyContext(id, this.Name, this.IsCollectible, resolver),
            LoadContextType.Metadata => new MetadataContext(id, this.Name, this.IsCollectible, resolver),
            _ => throw new InvalidOperationException($"Unknown load context type {this.Type}")
        };
    }

    private abstract class LoadContext
        : AssemblyLoadContext,
          ILoadContext
    {
        private int isDisposed;

        protected LoadContext(int id, string name, bool isCollectible, AssemblyResolver assemblyResolver)
            : base($"{name} #{id}", isCollectible)
        {
            this.ID = id;
            this.Name = name;
            this.AssemblyResolver = assemblyResolver;
        }

        public int ID { get; }

        public new string Name { get; }

        public abstract LoadContextType Type { get; }

        public abstract bool CanLoadUnmanagedDlls { get; }

        public AssemblyResolver? AssemblyResolver { get; }

        public Assembly? ResolveAssembly(AssemblyName assemblyName)
        {
            ArgumentNullException.ThrowIfNull(assemblyName);
            return this.Load(assemblyName) ?? TryLoadFromDefault(assemblyName);
        }

        private static Assembly? TryLoadFromDefault(AssemblyName assemblyName)
        {
            try
            {
                return Default.LoadFromAssemblyName(assemblyName);
            }
            catch (Exception ex) when (ex is FileNotFoundException or FileLoadException or BadImageFormatException)
            {
                return null;
            }
        }

        protected override Assembly? Load(AssemblyName assemblyName)
        {
            // Null hands the name on to the default context (the program's and the platform's assemblies).
            return this.AssemblyResolver!.ResolveAssembly(this, assemblyName);
        }

        protected override nint LoadUnmanagedDll(string unmanagedDllName)
        {
            if (!this.CanLoadUnmanagedDlls)
            {
                return nint.Zero;
            }

            return this.AssemblyResolver!.ResolveUnmanagedDll(this, unmanagedDllName);
        }

        nint ILoadContext.LoadUnmanagedDllFromPath(string unmanagedDllPath)
        {
            if (!this.CanLoadUnmanagedDlls)
            {
                throw new NotSupportedException($"The load context '{this.Name}' does not load native libraries");
            }

            return this.LoadUnmanagedDllFromPath(unmanagedDllPath);
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref this.isDisposed, 1) == 0 && this.IsCollectible)
            {
                this.Unload();
            }
        }
    }

    private sealed class AssemblyContext(int id, string name, bool isCollectible, AssemblyResolver assemblyResolver)
        : LoadContext(id, name, isCollectible, assemblyResolver),
          IAssemblyLoadContext
    {
        public override LoadContextType Type => LoadContextType.Assembly;

        public override bool CanLoadUnmanagedDlls => true;
    }

    private sealed class MetadataContext(int id, string name, bool isCollectible, AssemblyResolver assemblyResolver)
        : LoadContext(id, name, isCollectible, assemblyResolver),
          IMetadataLoadContext
    {
        public override LoadContextType Type => LoadContextType.Metadata;

        // Inspecting types needs no native code.
        public override bool CanLoadUnmanagedDlls => false;
    }
}
