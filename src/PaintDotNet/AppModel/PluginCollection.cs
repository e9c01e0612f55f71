/*
 * Builds, once per instance, the list of plugin infos for one plugin type by merging built-in
 * plugin types with plugin assemblies found in the plugin directories. EnsureInitialized uses
 * double-checked locking. Initialization gathers built-in and user-installed plugins concurrently
 * into one shared concurrent queue and waits for both. It then de-duplicates the results, lets the
 * subclass order them, wraps each info in a ref-counting proxy, and publishes the list before
 * setting the initialized flag. For user-installed plugins, the flow runs from directory
 * enumeration and file-name bans, through reading assembly names and looking up loaders, to
 * sorting and marking duplicate names, and finally to one task per assembly that loads it,
 * verifies it and reflects its plugin types. Most per-file and per-type failures are reported to
 * PluginErrorService and skipped rather than stopping initialization.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Runtime.Loader;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PaintDotNet.AppModel
{
    /// <summary>
    /// This class is used to enumerate a set of plugins, e.g. effects, adjustments,
    /// file-types, PDXs, etc.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class is thread-safe.
    /// </para>
    /// </remarks>
    internal abstract class PluginCollection<TPluginInfo>
        : IInternalImpl
        where TPluginInfo : class, IPluginInfo
    {
        /// <summary>
        /// Read by ForEach and StartNewTask. When false, all gathering runs inline on the thread
        /// that holds initializeLock, and the returned tasks are already completed.
        /// </summary>
        private static readonly bool useMultithreading = true;

        /// <summary>
        /// Held for the whole of InitializeWhileLocked, so concurrent callers of EnsureInitialized
        /// block until the first one has finished.
        /// </summary>
        private readonly Lock initializeLock = new();
        /// <summary>
        /// A type counts as a plugin only if it is assignable to one of these. The same set is also
        /// passed to PluginUtil.DoesAssemblyContainPlugins to pre-screen each assembly before it is
        /// loaded.
        /// </summary>
        private readonly ImmutableArray<Type> pluginBaseTypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginCollection{TPluginInfoExt}"/> class.
        /// </summary>
        protected PluginCollection(PluginType pluginType, ImmutableArray<Type> pluginBaseTypes)
        {
            this.PluginType = pluginType;
            this.pluginBaseTypes = pluginBaseTypes;
        }

        public PluginType PluginType { get; }

        /// <summary>
        /// Called once per initialization. The map is disposed when InitializeWhileLockedImpl
        /// returns, which is after all load tasks have been waited on.
        /// </summary>
        protected abstract IPluginLoaderMap CreatePluginLoaderMap();

        /// <summary>
        /// These types go straight to EnumeratePluginInfosFromPluginType with a null assembly. They
        /// skip the abstract, obsolete and ban filters as well as the same-assembly verification.
        /// </summary>
        protected abstract IEnumerable<Type> EnumerateBuiltInPluginTypes();

        /// <summary>
        /// Consulted only while scanning loaded plugin assemblies. A type for which this returns
        /// true bypasses IsBannedPluginType.
        /// </summary>
        protected abstract bool IsBuiltInPluginType(Type pluginType);

        /// <summary>
        /// May return any number of infos for one type. It can be called from several tasks at
        /// once, so implementations must tolerate concurrent calls.
        /// </summary>
        protected abstract IEnumerable<TPluginInfo> EnumeratePluginInfosFromPluginType(Type pluginType);

        /// <summary>
        /// Gets a value indicating whether this the enumeration of effects has been initialized (by
        /// a call to <see cref="EnsureInitialized()" />).
        /// </summary>
        public bool IsInitialized
        {
            // Tells the compiler that pluginInfos is non-null when this is true. That holds
            // because InitializeWhileLockedImpl assigns pluginInfos before it writes the flag.
            [MemberNotNullWhen(true, nameof(pluginInfos))]
            get => Volatile.Read(in this.isInitialized);
            // The volatile write pairs with the volatile read above, so a thread that reads true
            // also sees the assigned pluginInfos.
            private set => Volatile.Write(ref this.isInitialized, value);
        }

        private bool isInitialized;

        /// <summary>
        /// Null until initialization succeeds; after that it holds the immutable array of proxied
        /// infos.
        /// </summary>
        private IReadOnlyList<TPluginInfo>? pluginInfos;

        /// <summary>
        /// Gets the list of the effects that were loaded.
        /// </summary>
        /// <remarks>
        /// Since plugin metadata and plugin type lookups are lazy, enumerating this property may cause additional
        /// plugin assemblies to be opened and reflected against.
        /// </remarks>
        protected IReadOnlyList<TPluginInfo> PluginInfos
        {
            get
            {
                // The first access may block while the entire plugin scan runs.
                this.EnsureInitialized();
                return this.pluginInfos;
            }
        }

        [MemberNotNull(nameof(pluginInfos))]
        public void EnsureInitialized()
        {
            // Lock-free fast path taken once initialization has completed.
            if (!this.IsInitialized)
            {
                using (this.initializeLock.EnterScope())
                {
                    // Checked again under the lock because another thread may have finished
                    // initializing while this one waited.
                    if (!this.IsInitialized)
                    {
                        this.InitializeWhileLocked();
                    }
                }
            }
        }

        /// <summary>
        /// Several concurrent calls may each queue a Task.Run, but the lock inside
        /// EnsureInitialized lets only one of them do the work.
        /// </summary>
        public Task EnsureInitializedAsync()
        {
            if (this.IsInitialized)
            {
                return Task.CompletedTask;
            }
            else
            {
                return Task.Run(this.EnsureInitialized);
            }
        }

        [MemberNotNull(nameof(pluginInfos))]
        private void InitializeWhileLocked()
        {
            // InitializeWhileLocked must only be reached through EnsureInitialized with the lock
            // held; any other call path throws.
            if (!this.initializeLock.IsHeldByCurrentThread)
            {
                throw new InvalidOperationException();
            }

            using (Systrace.BeginEvent(this.GetType().Name + "::Initialize"))
            {
                this.InitializeWhileLockedImpl();
            }
        }

        [MemberNotNull(nameof(pluginInfos))]
        private void InitializeWhileLockedImpl()
        {
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
            using IPluginLoaderMap pluginLoaderMap = this.CreatePluginLoaderMap();
#pragma warning restore CA1001 // Types that own disposable fields should be disposable

            // The built-in gathering task and every per-assembly task enqueue into this queue
            // concurrently. Callers receive only a write-only view of it.
            ConcurrentQueue<TPluginInfo> pluginInfosQ = new();
            IWriteOnlyCollection<TPluginInfo> pluginInfos = pluginInfosQ.AsWriteOnly();

            // Built-in gathering starts first. The next call then enumerates directories and
            // builds init contexts on this thread before it returns its task, so that work
            // overlaps with built-in gathering.
            Task builtInPluginsTask = this.GatherBuiltInPluginInfosAsync(pluginInfos);
            Task userInstalledPluginsTask = this.GatherUserInstalledPluginInfosAsync(pluginLoaderMap, pluginInfos);

            using (Systrace.BeginEvent("wait for loading"))
            {
                Task[] tasks = [builtInPluginsTask, userInstalledPluginsTask];
                // If either task faulted, WaitAll throws an AggregateException. pluginInfos and
                // IsInitialized are then left unset, so a later call retries the whole
                // initialization.
                Task.WaitAll(tasks);
            }

            ImmutableArray<TPluginInfo> finalPluginInfos;

            using (Systrace.BeginEvent("de-dupe"))
            {
                // Uses TPluginInfo's default equality and keeps the first occurrence in queue
                // order. Because that order depends on task timing, it decides which of two equal
                // entries survives.
                var dedupedPluginInfos = pluginInfosQ.Distinct();
                finalPluginInfos = dedupedPluginInfos.ToImmutableArray();
            }

            // The subclass decides the final order; by default infos are sorted by Type.FullName.
            ImmutableArray<TPluginInfo> finalPluginInfoObjects = this.EnumerateFinalPluginInfos(finalPluginInfos).ToImmutableArray();
            const ObjectRefProxyOptions protectedProxyOptions =
                ObjectRefProxyOptions.RefCounting | ObjectRefProxyOptions.EnableLocking | ObjectRefProxyOptions.AllowDispose;

            // Each published info is a proxy created with ref-counting, locking and dispose
            // allowed, not the object that was gathered.
            ImmutableArray<TPluginInfo> protectedProxiedFinalPluginInfos = finalPluginInfoObjects
                .Select((fpi) => ObjectRefProxy.CreateProxy<TPluginInfo>(fpi, protectedProxyOptions))
                .ToImmutableArray();

            // The hook sees the proxied list before any other thread can read it through
            // PluginInfos.
            this.OnPublishingFinalPluginInfos(protectedProxiedFinalPluginInfos);

            // Must be assigned before IsInitialized is set, because the fast path returns
            // pluginInfos without taking the lock.
            this.pluginInfos = protectedProxiedFinalPluginInfos;

            this.IsInitialized = true;
        }

        private Task GatherBuiltInPluginInfosAsync(IWriteOnlyCollection<TPluginInfo> pluginInfos)
        {
            // Runs on the thread pool, or inline when multithreading is off.
            return StartNewTask(() =>
            {
                this.GatherBuiltInPluginInfos(pluginInfos);
            });
        }

        private void GatherBuiltInPluginInfos(IWriteOnlyCollection<TPluginInfo> pluginInfos)
        {
            using var eventScope = Systrace.BeginEvent();

            IEnumerable<Type> builtInPluginTypes = this.EnumerateBuiltInPluginTypes();

            // Passing a null assembly skips VerifyPluginInfosFromSameAssembly and the unloading of
            // collectible load contexts.
            this.GatherPluginInfosFromPluginTypes(null, builtInPluginTypes, pluginInfos);
        }

        private Task GatherUserInstalledPluginInfosAsync(IPluginLoaderMap loaderMap, IWriteOnlyCollection<TPluginInfo> pluginInfos)
        {
            // Lazy sequence. It is consumed, possibly in parallel, by
            // CreatePluginAssemblyInitContexts.
            IEnumerable<PluginAssemblyInfo> pluginAssemblyInfos = this.EnumeratePluginAssemblyInfos();
            ImmutableArray<PluginAssemblyInitContext> pluginAssemblyInitContexts = this.CreatePluginAssemblyInitContexts(pluginAssemblyInfos, loaderMap);
            return this.LoadPluginAssembliesAndGatherPluginInfosAsync(pluginAssemblyInitContexts, pluginInfos);
        }

        /// <summary>
        /// Iterator, so each directory's trace event stays open across the yields for that
        /// directory.
        /// </summary>
        private IEnumerable<PluginAssemblyInfo> EnumeratePluginAssemblyInfos()
        {
            string fileSpec = this.GetAssemblyFileSearchPattern();

            foreach (PluginDirectoryInfo pluginDirInfo in this.EnumeratePluginDirectoryInfos())
            {
                using (Systrace.BeginEvent(pluginDirInfo.Path))
                {
                    try
                    {
                        // Directories that do not exist are skipped, and so are directories whose
                        // existence check throws a non-critical exception.
                        if (!Directory.Exists(pluginDirInfo.Path))
                        {
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ExceptionUtil.IsCriticalException(ex))
                        {
                            throw;
                        }

                        // If exists() fails, then just skip it.
                        continue;
                    }

                    IEnumerable<string> pluginFilePaths = PluginUtil.EnumeratePluginFilePaths(pluginDirInfo.Path, fileSpec);

                    foreach (string pluginFilePath in pluginFilePaths)
                    {
                        string pluginFileName = Path.GetFileName(pluginFilePath);

                        // A banned file with no exception is skipped silently; one that comes with
                        // an exception is reported first.
                        if (this.IsBannedPluginFileName(pluginFileName, pluginFilePath, out Exception? bannedEx))
                        {
                            if (bannedEx != null)
                            {
                                PluginErrorService.Instance.ReportPluginLoadError(this.PluginType, pluginFilePath, bannedEx);
                            }

                            continue;
                        }

                        yield return new PluginAssemblyInfo(pluginDirInfo.Type, pluginDirInfo.InstallCategory, pluginFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses can override this to scan for a different file pattern.
        /// </summary>
        protected virtual string GetAssemblyFileSearchPattern()
        {
            return "*.dll";
        }

        protected virtual IEnumerable<PluginDirectoryInfo> EnumeratePluginDirectoryInfos()
        {
            return FileSystemService.Instance.GetPluginDirectoryInfos(this.PluginType);
        }

        protected virtual bool IsBannedPluginFileName(string fileName, string assemblyPath, [MaybeNullWhen(false)][NotNullWhen(true)] out Exception? bannedEx)
        {
            // Any file whose name starts with "PaintDotNet.", ignoring case, is skipped without an
            // error. For example "paintdotnet.Extra.dll" is ignored.
            if (fileName.StartsWith("PaintDotNet.", StringComparison.OrdinalIgnoreCase))
            {
                bannedEx = null;
                return true;
            }

            bannedEx = null;
            return false;
        }

        private ImmutableArray<PluginAssemblyInitContext> CreatePluginAssemblyInitContexts(IEnumerable<PluginAssemblyInfo> pluginAssemblyInfos, IPluginLoaderMap loaderMap)
        {
            using var _ = Systrace.BeginEvent();

            List<PluginAssemblyInitContext> contexts;

            using (Systrace.BeginEvent("create PluginAssemblyInitContexts"))
            {
                // Parallel.ForEach enqueues from several threads, so the order of the contexts is
                // not deterministic until the sort below.
                ConcurrentQueue<PluginAssemblyInitContext> pluginAssemblyInitContextsQ = new();

                ForEach(pluginAssemblyInfos, (assemblyInfo) =>
                {
                    PluginAssemblyInitContext? context = this.TryCreatePluginAssemblyInitContext(loaderMap, assemblyInfo);

                    if (context is not null)
                    {
                        pluginAssemblyInitContextsQ.Enqueue(context);
                    }
                });

                contexts = pluginAssemblyInitContextsQ.ToList();
            }

            // Orders contexts only by InstallCategory, using its CompareTo.
            static int Compare(PluginAssemblyInitContext x, PluginAssemblyInitContext y)
            {
                return x.Info.InstallCategory.CompareTo(y.Info.InstallCategory);
            }

            using (Systrace.BeginEvent("sort by InstallCategory"))
            {
                // List.Sort is not stable, so contexts in the same category keep an arbitrary
                // relative order.
                contexts.Sort(Compare);
            }

            // This ensures that the overrides work appropriately across shared assembly load contexts by not allowing a
            // metadata load context to be shared, and thus consulting the plugin installation directories first when
            // resolving dependencies. Later when it is loaded with runtime dependency resolution, then it will
            // correctly resolve any dependency conflicts, including paying attention to the top-most plugin
            // installation category.
            using (Systrace.BeginEvent("scan for duplicate AssemblyNames"))
            {
                // Compares full assembly names without regard to case. After sorting, the first
                // context with a given name keeps a shared metadata load context and each later
                // one is opted out. For example, with three copies of the same name, the first
                // stays true and the other two become false.
                HashSet<string> dupeAssemblyNames = new(StringComparer.OrdinalIgnoreCase);

                int i = 0;
                int count = contexts.Count;

                while (i < count)
                {
                    PluginAssemblyInitContext context = contexts[i];

                    if (!dupeAssemblyNames.Add(context.Metadata.AssemblyName.FullName))
                    {
                        // The with-expression creates a modified copy, which replaces the list
                        // entry.
                        contexts[i] = context with { AllowSharedMetadataLoadContext = false };
                    }

                    ++i;
                }
            }

            using (Systrace.BeginEvent("finalize PluginAssemblyInitContexts"))
            {
                // Subclasses can reorder or filter the contexts here. The default orders them by
                // loading priority.
                return EnumerateFinalPluginAssemblyInitContexts(contexts).ToImmutableArray();
            }
        }

        private PluginAssemblyInitContext? TryCreatePluginAssemblyInitContext(IPluginLoaderMap loaderMap, PluginAssemblyInfo assemblyInfo)
        {
            using BeginEventScope eventScope = Systrace.BeginEvent($"TryCreatePluginAssemblyInitContext({assemblyInfo.Path})");

            try
            {
                // When arbitrary code cannot run, every assembly is reported as blocked and
                // nothing is loaded.
                if (!OSInfo.CanLoadAndRunArbitraryCode)
                {
                    PluginErrorService.Instance.ReportPluginLoadError(new(this.PluginType, assemblyInfo.Path, null, new BlockedPluginException(PluginBlockReason.ArbitraryCodeNotAllowed)));
                    return null;
                }

                AssemblyName? assemblyName;
                AssemblyMetadata metadata;
                IPluginLoader pluginLoader;

                using (Systrace.BeginEvent("get AssemblyName"))
                {
                    assemblyName = AssemblyUtil.TryGetAssemblyName(assemblyInfo.Path);
                }

                // An assembly name that cannot be read is reported as an ArgumentNullException,
                // and the file is skipped.
                if (assemblyName is null)
                {
                    PluginErrorService.Instance.ReportPluginLoadError(this.PluginType, assemblyInfo.Path, new ArgumentNullException(nameof(assemblyInfo.Path), "Plugin's AssemblyName is null"));
                    return null;
                }

                metadata = new AssemblyMetadata(assemblyInfo.Path, assemblyName);
                pluginLoader = loaderMap.GetLoader(metadata);

                // Shared metadata loading starts allowed; the duplicate-name scan may turn it off
                // later.
                return new PluginAssemblyInitContext(assemblyInfo, metadata, pluginLoader, true);
            }
            catch (Exception ex)
            {
                // Exceptions that ExceptionUtil classifies as critical are rethrown. Any other
                // exception is reported for this file, which is then skipped.
                if (ExceptionUtil.IsCriticalNonOomException(ex))
                {
                    throw;
                }

                // If we get here, either the assembly failed to load or there was a security problem
                PluginErrorService.Instance.ReportPluginLoadError(this.PluginType, assemblyInfo.Path, ex);
                return null;
            }
        }

        protected virtual IEnumerable<PluginAssemblyInitContext> EnumerateFinalPluginAssemblyInitContexts(IReadOnlyList<PluginAssemblyInitContext> pluginAssemblyInitContexts)
        {
            // Order is a stable sort, so contexts that compare equal keep the order they had after
            // the category sort.
            return pluginAssemblyInitContexts.Order(default(PluginAssemblyInitContextLoadingPriorityComparer));
        }

        private readonly struct PluginAssemblyInitContextLoadingPriorityComparer
            : IComparer<PluginAssemblyInitContext>
        {
            /// <summary>
            /// Null sorts first. Otherwise lower loading priority comes first, and paths break ties
            /// ordinally ignoring case. For example, priority 1 at "z.dll" sorts before priority 2
            /// at "a.dll".
            /// </summary>
            public int Compare(PluginAssemblyInitContext? x, PluginAssemblyInitContext? y)
            {
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }

                if (x is null)
                {
                    return -1;
                }

                if (y is null)
                {
                    return 1;
                }

                int xLoadingPriority = x.GetLoadingPriority();
                int yLoadingPriority = y.GetLoadingPriority();

                if (xLoadingPriority != yLoadingPriority)
                {
                    return xLoadingPriority.CompareTo(yLoadingPriority);
                }

                return string.Compare(x.Info.Path, y.Info.Path, StringComparison.OrdinalIgnoreCase);
            }
        }

        private Task LoadPluginAssembliesAndGatherPluginInfosAsync(IEnumerable<PluginAssemblyInitContext> pluginAssemblyInitContexts, IWriteOnlyCollection<TPluginInfo> pluginInfos)
        {
            List<Task> tasks = [];

            // Tasks start in the sorted order, but they may finish in any order.
            foreach (PluginAssemblyInitContext context in pluginAssemblyInitContexts)
            {
                Task task = this.LoadPluginAssemblyAndGatherPluginInfosAsync(context, pluginInfos);
                tasks.Add(task);
            }

            // The combined task faults only if a per-assembly task lets an exception through,
            // which means a critical one.
            return Task.WhenAll(tasks.AsSpan());
        }

        private Task LoadPluginAssemblyAndGatherPluginInfosAsync(PluginAssemblyInitContext pluginAssemblyInitContext, IWriteOnlyCollection<TPluginInfo> pluginInfos)
        {
            return StartNewTask(() =>
            {
                this.LoadPluginAssemblyAndGatherPluginInfos(pluginAssemblyInitContext, pluginInfos);
            });
        }

        private void LoadPluginAssemblyAndGatherPluginInfos(PluginAssemblyInitContext pluginAssemblyInitContext, IWriteOnlyCollection<TPluginInfo> pluginInfos)
        {
            try
            {
                using (Systrace.BeginEvent(pluginAssemblyInitContext.Info.Path))
                {
                    // Returns null when the assembly has no plugin types or failed to load; a load
                    // failure has already been reported.
                    Assembly? loadedAssembly = this.TryLoadPluginAssembly(pluginAssemblyInitContext, this.pluginBaseTypes);

                    if (loadedAssembly != null)
                    {
                        this.GatherPluginInfosFromAssembly(pluginAssemblyInitContext.Info, loadedAssembly, pluginInfos);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalNonOomException(ex))
                {
                    throw;
                }

                PluginErrorService.Instance.ReportPluginLoadError(this.PluginType, pluginAssemblyInitContext.Info.Path, ex);
            }
        }

        private Assembly? TryLoadPluginAssembly(PluginAssemblyInitContext context, ImmutableArray<Type> pluginBaseTypes)
        {
            try
            {
                // Metadata pre-screen, so no runtime load context is created for assemblies
                // without plugin types.
                if (!PluginUtil.DoesAssemblyContainPlugins(context.Loader, context.Info.Path, pluginBaseTypes, context.AllowSharedMetadataLoadContext))
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalNonOomException(ex))
                {
                    throw;
                }

                // If we get here, either the assembly failed to load or there was a security problem
                PluginErrorService.Instance.ReportPluginLoadError(this.PluginType, context.Info.Path, ex);

                return null;
            }

            // This call sits outside the try blocks, so its exceptions reach the catch in
            // LoadPluginAssemblyAndGatherPluginInfos, which reports them.
            IAssemblyLoadContext loadContext = context.Loader.CreateAssemblyLoadContext(context.Info.Path);

            Assembly? loadedAssembly = null;

            try
            {
                loadedAssembly = context.Loader.Load(loadContext, context.Info.Path);
                // Subclass verification runs right after the load. If it throws, the assembly is
                // reported and treated as not loaded.
                this.VerifyLoadedAssembly(loadContext, loadedAssembly);
                PluginSupportInfo.EnsurePluginSupportInfoCached(loadedAssembly);
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalNonOomException(ex))
                {
                    throw;
                }

                // Similarly, if we were unable to load the assembly or get its types due
                // to partial or corrupted install (due to malware cleaners or other)
                // then report the error and continue.
                PluginErrorService.Instance.ReportPluginLoadError(new(this.PluginType, context.Info.Path, null, ex));
                loadedAssembly = null;
            }

            return loadedAssembly;
        }

        /// <summary>
        /// Runs any additional verification on the just loaded assembly to ensure it is appropriate for this plugin collection scenario.
        /// </summary>
        protected virtual void VerifyLoadedAssembly(IAssemblyLoadContext loadContext, Assembly assembly)
        {
        }

        private void GatherPluginInfosFromAssembly(PluginAssemblyInfo assemblyInfo, Assembly assembly, IWriteOnlyCollection<TPluginInfo> pluginInfos)
        {
            using var scope = Systrace.BeginEvent(assembly.FullName);

            IEnumerable<Type> assemblyTypes = PluginUtil.GetTypesFromAssembly(assembly, true);
            IEnumerable<Type> pluginTypes = this.EnumeratePluginTypesFromAssemblyTypes(assemblyTypes);

            int pluginCount = this.GatherPluginInfosFromPluginTypes(assembly, pluginTypes, pluginInfos);

            // If the assembly yielded no infos, its load context is disposed, but only when it is
            // collectible.
            if (pluginCount == 0)
            {
                ILoadContext? loadContext = LoadContext.GetLoadContext(assembly);

                if (loadContext is not null && loadContext.IsCollectible)
                {
                    loadContext.Dispose();
                }
            }
        }

        private IEnumerable<Type> EnumeratePluginTypesFromAssemblyTypes(IEnumerable<Type> assemblyTypes)
        {
            foreach (Type type in assemblyTypes)
            {
                bool yieldTypeResult;

                try
                {
                    // A candidate must be assignable to a plugin base type, non-abstract and not
                    // obsolete.
                    if (type.IsAssignableToAny(this.pluginBaseTypes.AsSpan()) && !type.IsAbstract && !type.IsObsolete())
                    {
                        // Built-in types found inside a scanned assembly bypass the ban check.
                        if (this.IsBuiltInPluginType(type))
                        {
                            // Don't need to call IsBannedPluginType() via IsBannedPlugin() here because
                            // callers of EnumerateBuiltInPluginTypes() are always doing so safely and
                            // explicitly choosing to NOT call IsBannedPluginType() on the types.
                            yieldTypeResult = true;
                        }
                        else if (this.IsBannedPluginType(type, out Exception? bannedEx))
                        {
                            // A banned type that comes with an exception is reported; either way
                            // the type is dropped.
                            if (bannedEx is not null)
                            {
                                PluginErrorService.Instance.ReportPluginLoadError(new PluginErrorInfo(this.PluginType, type.Assembly, type, bannedEx));

                                // If we get here, the type is banned
                                yieldTypeResult = false;
                            }
                            else
                            {
                                yieldTypeResult = false;
                            }
                        }
                        else
                        {
                            yieldTypeResult = true;
                        }
                    }
                    else
                    {
                        yieldTypeResult = false;
                    }
                }
                catch (Exception ex)
                {
                    // A non-critical exception while inspecting one type drops only that type; the
                    // rest of the assembly is still scanned.
                    if (ExceptionUtil.IsCriticalNonOomException(ex))
                    {
                        throw;
                    }

                    // If we get here, there was a security problem or something else unexpected
                    PluginErrorService.Instance.ReportPluginLoadError(new PluginErrorInfo(this.PluginType, type.Assembly, type, ex));
                    yieldTypeResult = false;
                }

                if (yieldTypeResult)
                {
                    yield return type;
                }
            }
        }

        /// <summary>
        /// By default no type is banned.
        /// </summary>
        protected virtual bool IsBannedPluginType(Type pluginType, [MaybeNullWhen(false)][NotNullWhen(true)] out Exception? bannedEx)
        {
            bannedEx = null;
            return false;
        }

        /// <summary>
        /// Collects an assembly's infos in a pooled list first, so verification can reject the
        /// whole assembly before any info reaches the shared collection. Returns how many infos
        /// were found.
        /// </summary>
        private int GatherPluginInfosFromPluginTypes(Assembly? assembly, IEnumerable<Type> pluginTypes, IWriteOnlyCollection<TPluginInfo> pluginInfos)
        {
            using PooledArrayList<TPluginInfo> pluginInfosByAssembly = PooledArrayList<TPluginInfo>.Get();

            foreach (Type pluginType in pluginTypes)
            {
                using BeginEventScope eventScope = Systrace.BeginEvent(pluginType.FullName);
                using RentedArray<TPluginInfo> pluginInfosByPluginType = this.EnumeratePluginInfosFromPluginType(pluginType).ToRentedArray(true);
                pluginInfosByAssembly.AddRange(pluginInfosByPluginType.Span);
            }

            // Verification runs only for loaded assemblies that produced at least one info.
            if (assembly is not null && pluginInfosByAssembly.Count > 0)
            {
                this.VerifyPluginInfosFromSameAssembly(assembly, pluginInfosByAssembly);
            }

            foreach (TPluginInfo pluginInfo in pluginInfosByAssembly)
            {
                pluginInfos.Add(pluginInfo);
            }

            return pluginInfosByAssembly.Count;
        }

        private void VerifyPluginInfosFromSameAssembly(Assembly assembly, IReadOnlyList<TPluginInfo> pluginInfos)
        {
            using var _ = Systrace.BeginEvent();

            AssemblyName[] referencedAssemblyNames = assembly.GetReferencedAssemblies();

            foreach (AssemblyName reference in referencedAssemblyNames)
            {
                string? name = reference.Name;
                Version? version = reference.Version;

                // References that have no name or no version are ignored.
                if (!string.IsNullOrEmpty(name) && version is not null)
                {
                    // The check applies only when the assembly has a non-empty Location, that is,
                    // when it was loaded from a file.
                    if (name.Equals("System.Windows.Forms.Legacy", StringComparison.OrdinalIgnoreCase)
                        && !string.IsNullOrEmpty(assembly.Location))
                    {
                        // This throw reaches the catch in LoadPluginAssemblyAndGatherPluginInfos.
                        // The assembly is reported, and none of its infos are added.
                        throw new BlockedPluginException("A plugin DLL may not directly reference System.Windows.Forms.Legacy.dll", PluginBlockReason.WinFormsLegacy);
                    }

                    if (name.Equals("PaintDotNet.Plugins.Compatibility", StringComparison.OrdinalIgnoreCase)
                        && !string.IsNullOrEmpty(assembly.Location))
                    {
                        throw new BlockedPluginException("A plugin DLL may not directly reference PaintDotNet.Plugins.Compatibility.dll", PluginBlockReason.WinFormsLegacy);
                    }
                }
            }

            // The subclass hook runs only after the built-in reference checks have passed.
            this.VerifyPluginInfosFromSameAssembly(assembly, referencedAssemblyNames, pluginInfos);
        }

        protected virtual void VerifyPluginInfosFromSameAssembly(Assembly assembly, IReadOnlyList<AssemblyName> referencedAssemblyNames, IReadOnlyList<TPluginInfo> pluginInfos)
        {
        }

        protected virtual IEnumerable<TPluginInfo> EnumerateFinalPluginInfos(IReadOnlyList<TPluginInfo> pluginInfos)
        {
            // OrderBy is stable, so infos whose Type.FullName is equal keep their de-duplicated
            // order.
            return pluginInfos.OrderBy(static pi => pi.Type.FullName);
        }

        /// <summary>
        /// Called under the initialization lock with the final proxied list.
        /// </summary>
        protected virtual void OnPublishingFinalPluginInfos(IReadOnlyList<TPluginInfo> pluginInfos)
        {
        }

        /// <summary>
        /// Throws if called.
        /// </summary>
        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();

        /// <summary>
        /// Applies the action to every item, either with Parallel.ForEach or sequentially on the
        /// calling thread.
        /// </summary>
        private static void ForEach<T>(IEnumerable<T> items, Action<T> action)
        {
            if (useMultithreading)
            {
                Parallel.ForEach(items, action);
            }
            else
            {
                EnumerableUtil.ForEach(items, action);
            }
        }

        /// <summary>
        /// When multithreading is off, the action runs synchronously and any exception it throws
        /// reaches the caller directly instead of being stored in a task.
        /// </summary>
        private static Task StartNewTask(Action action)
        {
            if (useMultithreading)
            {
                return Task.Run(action);
            }
            else
            {
                action();
                return Task.CompletedTask;
            }
        }
    }
}
