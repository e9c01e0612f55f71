/*
 * Loads one unversioned plugin build, found by file name, a zero version and an exact file size,
 * and serves its GpcDotNet.Interface dependency through a custom loader placed at the front of the
 * loader list. That loader uses Cecil to rewrite Gpc.PolygonFactory, removing its static
 * constructor and making _FACTORY writable. In isolated contexts it then loads the x64
 * implementation library from the same folder, creates Gpc.PolygonFactoryImpl and stores it in
 * _FACTORY. Isolated contexts are also made non-collectible.
 */
using Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace PaintDotNet.Effects.Compatibility;

internal sealed class SelectionInnerContourShim
    : EffectPluginCompatibilityShim
{
    private const string gpcDotNetInterfaceAssemblyName = "GpcDotNet.Interface";

    public SelectionInnerContourShim()
    {
    }

    protected override bool OnCheckIfNeedsShimming(
        AssemblyMetadata metadata)
    {
        if (metadata.AssemblyFileName!.Equals(
            "SelectionInnerContour.dll",
            StringComparison.OrdinalIgnoreCase))
        {
            if (metadata.AssemblyName?.Version == VersionUtil.Zero)
            {
                var fileInfo = new FileInfo(metadata.AssemblyPath!);
                // The size must match exactly in bytes. Any other build with the same name and a
                // zero version is left unshimmed.
                if (fileInfo.Length == 56320)
                {
                    return true;
                }
            }
        }

        return false;
    }

    protected override void OnCustomizeIsolatedLoadContext(LoadContextBuilder loadContextBuilder, string pluginAssemblyPath)
    {
        // Only isolated contexts are switched to non-collectible. Other context types keep their
        // setting, but every type still gets the loader below.
        if (loadContextBuilder.Type == LoadContextType.Isolated)
        {
            loadContextBuilder.IsCollectible = false;
        }

        loadContextBuilder.AssemblyLoaders.Insert(0, new GpcDotNetInterfaceAssemblyLoader());
    }

    private sealed class GpcDotNetInterfaceAssemblyLoader : AssemblyLoaderBase
    {
        public GpcDotNetInterfaceAssemblyLoader()
        {
        }

        public override bool CanLoad(AssemblyName assemblyName)
        {
            return string.Equals(assemblyName.Name, gpcDotNetInterfaceAssemblyName, StringComparison.OrdinalIgnoreCase);
        }

        protected override Assembly? OnLoad(ILoadContext loadContext, AssemblyName assemblyName, string? assemblyPath)
        {
            // The Cecil-rewritten image is loaded, so the static constructor is already gone
            // before the type is first used.
            var rawAssembly = new GpcDotNetInterfaceRawAssembly(assemblyPath!);
            var gpcDotNetInterfaceAssembly = loadContext.LoadFromRawAssembly(rawAssembly);

            // The factory is wired up only in isolated contexts. For any other context type the
            // assembly is returned with _FACTORY never assigned here.
            if (loadContext.Type == LoadContextType.Isolated)
            {
                string? assemblyDir = Path.GetDirectoryName(assemblyPath);
                if (assemblyDir is null)
                {
                    // This shouldn't be possible but Code Analysis won't let us call InitializeAssembly() without it
                    throw new InternalErrorException($"{nameof(assemblyDir)} is null, {nameof(assemblyPath)}='{assemblyPath}'");
                }

                InitializeAssembly(loadContext, gpcDotNetInterfaceAssembly, assemblyDir);
            }

            return gpcDotNetInterfaceAssembly;
        }

        private static void InitializeAssembly(
            ILoadContext assemblyLoadContext,
            Assembly gpcDotNetInterfaceAssembly,
            string assemblyDir)
        {
            // GetType with throwOnError set throws if the type is missing, so the null check below
            // only has to cover a missing _FACTORY field.
            FieldInfo? polyFactoryField = 
                gpcDotNetInterfaceAssembly
                .GetType("Gpc.PolygonFactory", true, true)?
                .GetField("_FACTORY", BindingFlags.Static | BindingFlags.NonPublic);

            if (polyFactoryField is null)
            {
                throw new InternalErrorException("Could not get _FACTORY field on Gpc.PolygonFactory");
            }

            string gpcDotNetLibAssemblyName;

            // Only x64 processes are supported. Any other architecture throws before anything is
            // loaded from disk.
            if (RuntimeInformation.ProcessArchitecture == Architecture.X64)
            {
                gpcDotNetLibAssemblyName = "GpcDotNet.AMD64.dll";
            }
            else
            {
                throw new PlatformNotSupportedException(RuntimeInformation.ProcessArchitecture + " is not a supported platform for this plugin");
            }

            string gpcDotNetLibAssemblyPath = Path.Combine(assemblyDir, gpcDotNetLibAssemblyName);
            var gpcDotNetLibAssembly = assemblyLoadContext.LoadFromAssemblyPath(gpcDotNetLibAssemblyPath);
            var gpcPolyFactoryImplType = gpcDotNetLibAssembly.GetType("Gpc.PolygonFactoryImpl", true, true);
            object? polyFactoryInstance = Activator.CreateInstance(gpcPolyFactoryImplType!);

            if (polyFactoryInstance is null)
            {
                throw new InternalErrorException("polygonFactory was null");
            }

            // A static field is set with a null target. The rewrite in
            // GpcDotNetInterfaceRawAssembly cleared IsInitOnly on _FACTORY, which makes it
            // writable here.
            polyFactoryField.SetValue(null, polyFactoryInstance);
        }
    }

    private sealed class GpcDotNetInterfaceRawAssembly
        : CecilTransformedRawAssembly
    {
        public GpcDotNetInterfaceRawAssembly(string assemblyPath)
            : base(assemblyPath)
        {
        }

        protected override void TransformAssemblyDefinition(AssemblyDefinition assemblyDef)
        {
            // Removing the static constructor stops it from assigning _FACTORY on first use.
            // Single throws if no .cctor is found or if more than one matches.
            TypeDefinition polyFactoryType = assemblyDef.MainModule.GetType("Gpc.PolygonFactory");
            MethodDefinition cctor =
                polyFactoryType.Methods
                .Where(methodDef => methodDef.Name.Equals(".cctor", StringComparison.OrdinalIgnoreCase))
                .Single();
            polyFactoryType.Methods.Remove(cctor);

            FieldDefinition polyFactoryField =
                polyFactoryType.Fields
                .Where(fieldDef => fieldDef.Name.Equals("_FACTORY", StringComparison.OrdinalIgnoreCase))
                .Single();
            // Clearing IsInitOnly drops readonly from _FACTORY so that InitializeAssembly can
            // assign it after load.
            polyFactoryField.IsInitOnly = false;
        }
    }
}
