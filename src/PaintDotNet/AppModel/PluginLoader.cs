/*
 * Builds collectible load contexts for plugin assemblies. A context is either isolated to one
 * assembly path (as an assembly or a metadata context) or is a metadata context shared by every
 * caller that names the same plugin directory. Every builder passes through one private factory:
 * it lets a subclass customize the builder first, then puts the trusted-platform resolver at the
 * front and appends the plugin resolver and the default loader. Shared contexts are cached by full
 * directory path under a lock and freed when the loader is disposed. Load wraps the overridable
 * OnLoad in a trace event.
 */
using System.Reflection;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Runtime.Loader;

namespace PaintDotNet.AppModel;

internal abstract class PluginLoader
    : Disposable,
    IPluginLoader
{
    /// <summary>
    /// Keys are full paths compared case-insensitively, so differing spellings of one directory
    /// reach the same shared context. The dictionary is also the lock object.
    /// </summary>
    private readonly Dictionary<string, IMetadataLoadContext> pluginDirPathToSharedMetadataLoadContext = new(StringComparer.OrdinalIgnoreCase);

    protected PluginLoader()
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            List<IMetadataLoadContext> sharedMetadataLoadContexts;

            // The contexts are copied out and the map is cleared while the lock is held. They are
            // freed only after the lock is released, so freeing them never runs under the lock.
            lock (pluginDirPathToSharedMetadataLoadContext)
            {
                sharedMetadataLoadContexts = pluginDirPathToSharedMetadataLoadContext.Values.ToList();
                pluginDirPathToSharedMetadataLoadContext.Clear();
            }

            sharedMetadataLoadContexts.FreeItems();
        }

        base.Dispose(disposing);
    }

    public IAssemblyLoadContext CreateAssemblyLoadContext(string pluginAssemblyPath)
    {
        var loadContextBuilder = CreateLoadContextBuilder(LoadContextType.Assembly, pluginAssemblyPath, false);
        return (IAssemblyLoadContext)loadContextBuilder.Build();
    }

    public IMetadataLoadContext CreateMetadataLoadContext(string pluginAssemblyPath)
    {
        var loadContextBuilder = CreateLoadContextBuilder(LoadContextType.Metadata, pluginAssemblyPath, false);
        return (IMetadataLoadContext)loadContextBuilder.Build();
    }

    public IMetadataLoadContext GetSharedMetadataLoadContext(string pluginDir)
    {
        // Normalizing first makes relative and absolute spellings of a directory share one key.
        // The full path also becomes the context's Name.
        string pluginDirFullName = Path.GetFullPath(pluginDir);

        // The lookup, the build and the insert all happen under one lock, so concurrent callers
        // for the same directory get one instance and only one is built.
        lock (pluginDirPathToSharedMetadataLoadContext)
        {
            if (pluginDirPathToSharedMetadataLoadContext.TryGetValue(pluginDirFullName, out IMetadataLoadContext? loadContext))
            {
                return loadContext;
            }

            LoadContextBuilder loadContextBuilder = CreateLoadContextBuilder(LoadContextType.Metadata, pluginDirFullName, isShared: true);
            loadContext = (IMetadataLoadContext)loadContextBuilder.Build();

            pluginDirPathToSharedMetadataLoadContext.Add(pluginDirFullName, loadContext);
            return loadContext;
        }
    }

    protected abstract void OnCustomizeIsolatedLoadContext(LoadContextBuilder loadContextBuilder, string pluginAssemblyPath);
    protected abstract void OnCustomizeSharedLoadContext(LoadContextBuilder loadContextBuilder, string pluginDir);

    /// <summary>
    /// An assembly for which AssemblyUtil reports a deps.json file is kept out of shared metadata
    /// contexts. Subclasses may change this rule.
    /// </summary>
    protected virtual bool CanUseSharedMetadataLoadContext(string pluginAssemblyPath)
    {
        return !AssemblyUtil.DoesAssemblyHaveDepsJson(pluginAssemblyPath);
    }

    /// <summary>
    /// The string is a plugin directory when isShared is true, and an assembly path otherwise.
    /// </summary>
    private LoadContextBuilder CreateLoadContextBuilder(
        LoadContextType loadContextType,
        string sharedPluginDirOrIsolatedAssemblyPath,
        bool isShared)
    {
        var loadContextBuilder = new LoadContextBuilder()
        {
            Type = loadContextType,
            Name = sharedPluginDirOrIsolatedAssemblyPath,
            IsCollectible = true,
        };

        // Subclass customization runs before the fixed entries are added. Anything it adds
        // therefore ends up between the trusted-platform entries at index 0 and the entries
        // appended at the end.
        if (isShared)
        {
            OnCustomizeSharedLoadContext(loadContextBuilder, sharedPluginDirOrIsolatedAssemblyPath);
        }
        else
        {
            OnCustomizeIsolatedLoadContext(loadContextBuilder, sharedPluginDirOrIsolatedAssemblyPath);
        }

        // Inserting at index 0 after customization puts the trusted-platform resolver ahead of
        // every resolver and loader the subclass added.
        loadContextBuilder.DependencyResolvers.Insert(0, TrustedPlatformAssemblyResolver.Instance);
        loadContextBuilder.AssemblyLoaders.Insert(0, TrustedPlatformAssemblyResolver.Instance);

        // A shared context resolves dependencies across the whole directory; an isolated one
        // resolves them for the single assembly path.
        loadContextBuilder.DependencyResolvers.Add(
            isShared
            ? new PluginDirectoryDependencyResolver(sharedPluginDirOrIsolatedAssemblyPath)
            : new PluginDependencyResolver(sharedPluginDirOrIsolatedAssemblyPath));

        loadContextBuilder.AssemblyLoaders.Add(DefaultAssemblyLoader.Instance);

        return loadContextBuilder;
    }

    public Assembly Load(ILoadContext loadContext, string pluginAssemblyPath)
    {
        // The event is named from the runtime subclass name and the path. It is disposed when Load
        // returns, so it spans the whole OnLoad call.
        using var activity = Systrace.BeginEvent($"{GetType().Name}::{nameof(Load)}({pluginAssemblyPath})");
        return OnLoad(loadContext, pluginAssemblyPath);
    }

    /// <summary>
    /// By default the assembly is loaded from its path in the given context; subclasses may
    /// override this.
    /// </summary>
    protected virtual Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
    {
        return loadContext.LoadFromAssemblyPath(pluginAssemblyPath);
    }
}
