namespace PaintDotNet.AppModel;

internal class PluginDirectoryDependencyResolver(string pluginDir)
    : PaintDotNet.Runtime.Loader.IDependencyResolver
{
    private System.Runtime.Loader.AssemblyDependencyResolver? dependencyResolver;
    private bool isDependencyResolverInitialized;
    private readonly System.Threading.Lock sync = new();

    public string PluginDirectory { get; } = pluginDir;

    public string? ResolveAssemblyToPath(System.Reflection.AssemblyName assemblyName)
    {
        // The dependency resolver's answer wins; the directory probe below only covers names it
        // does not map.
        string? runtimeFilePath = TryGetDependencyResolver()?.ResolveAssemblyToPath(assemblyName);

        if (runtimeFilePath is not null)
        {
            return runtimeFilePath;
        }

        // If the deps.json only listed a few files, fallback to looking in
        // the same directory.
        string assemblyFileName = assemblyName.Name + ".dll";
        runtimeFilePath = System.IO.Path.Combine(PluginDirectory, assemblyFileName);

        if (System.IO.File.Exists(runtimeFilePath))
        {
            return runtimeFilePath;
        }

        // This assembly could potentially be satellite or something else
        // weird. Allow the runtime do to its thing.

        return null;
    }

    public string? ResolveUnmanagedDllToPath(string unmanagedDllName)
    {
        string? runtimeFilePath = TryGetDependencyResolver()?.ResolveUnmanagedDllToPath(unmanagedDllName);

        if (runtimeFilePath is not null)
        {
            return runtimeFilePath;
        }

        // If the deps.json only listed a few files, fallback to looking in
        // the same directory.
        runtimeFilePath = System.IO.Path.Combine(PluginDirectory, unmanagedDllName);

        if (System.IO.File.Exists(runtimeFilePath))
        {
            return runtimeFilePath;
        }

        // Fallback. Add an extension if necessary.
        if (!unmanagedDllName.EndsWith(".dll", System.StringComparison.OrdinalIgnoreCase)
            && string.IsNullOrEmpty(System.IO.Path.GetExtension(unmanagedDllName)))
        {
            // Only bare names get the suffix: "foo" also tries "foo.dll", while "foo.so" or
            // "foo.DLL" are probed only as given.
            string runtimeFilePathWithExtension = runtimeFilePath + ".dll";

            if (System.IO.File.Exists(runtimeFilePathWithExtension))
            {
                return runtimeFilePathWithExtension;
            }
        }

        return null;
    }

    private System.Runtime.Loader.AssemblyDependencyResolver? TryGetDependencyResolver()
    {
        using (sync.EnterScope())
        {
            // The separate flag caches a null result too, so TryCreateDependencyResolver runs at
            // most once even when it yields no resolver.
            if (!isDependencyResolverInitialized)
            {
                dependencyResolver = TryCreateDependencyResolver();
                isDependencyResolverInitialized = true;
            }
        }

        return dependencyResolver;
    }

    /// <summary>
    /// Returning null sends both lookups straight to the plugin directory; an override can supply a
    /// resolver instead.
    /// </summary>
    protected virtual System.Runtime.Loader.AssemblyDependencyResolver? TryCreateDependencyResolver()
    {
        return null;
    }
}
