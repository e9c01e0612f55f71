using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using PaintDotNet.AppModel;
using PaintDotNet.Effects;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

namespace Editor.Tests;

// The effects' plugin collection reads the Effects folder beside the program (the tests' folder
// here), so these tests share it one at a time.
[Collection("Effects folder")]
public class PluginsTests
{
    private const string PluginSource = """
        using PaintDotNet;
        using PaintDotNet.Effects;
        using PaintDotNet.Imaging;

        namespace TestPlugin;

        public sealed class PluginFillEffect : BitmapEffect
        {
            public PluginFillEffect()
                : base("Plugin Fill", (string?)null, BitmapEffectOptionsFactory.Create())
            {
            }

            protected override void OnRender(IBitmapEffectOutput output)
            {
            }
        }
        """;

    private static string EffectsDir => Path.Combine(AppContext.BaseDirectory, "Effects");

    // Compiles the source against the program and the framework into the Effects folder.
    private static string CompilePlugin(string assemblyName, string source, string? dir = null)
    {
        IEnumerable<MetadataReference> references = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")!)
            .Split(Path.PathSeparator)
            .Select(path => MetadataReference.CreateFromFile(path));
        CSharpCompilation compilation = CSharpCompilation.Create(
            assemblyName,
            [CSharpSyntaxTree.ParseText(source)],
            references,
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary, nullableContextOptions: NullableContextOptions.Enable));
        dir ??= EffectsDir;
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, assemblyName + ".dll");
        var result = compilation.Emit(path);
        Assert.True(result.Success, string.Join("\n", result.Diagnostics));
        return path;
    }

    // From the program's start: the collection takes up the plugin in the Effects folder beside
    // the program, and not a file there named with the program's own prefix. On Windows the plugin
    // is listed with its name; elsewhere the collection stops at its first Windows call for it
    // (whether the system may run plugins at all), and it is reported by its path and skipped.
    [Fact]
    public void AnEffectPluginInTheEffectsFolderIsAmongTheEffects()
    {
        string path = CompilePlugin("TestFillPlugin", PluginSource);
        string own = CompilePlugin("PaintDotNet.TestFillPlugin", PluginSource);
        try
        {
            var collection = new EffectsCollection();
            if (OperatingSystem.IsWindows())
            {
                IEffectInfo2 info = Assert.Single(collection.EffectInfos);
                Assert.Equal("Plugin Fill", info.Name);
            }
            else
            {
                Assert.Empty(collection.EffectInfos);
                Assert.Contains(PluginErrorService.Instance.GetPluginLoadErrors(), error => error.FilePath == path);
                Assert.DoesNotContain(PluginErrorService.Instance.GetPluginLoadErrors(), error => error.FilePath == own);
            }
        }
        finally
        {
            File.Delete(path);
            File.Delete(own);
        }
    }

    // Below the check whether the system may run plugins (where the collection stops on Linux):
    // the Effects folder's assembly is found, and each effect type of the loaded plugin gives the
    // collection one info, with the effect's name.
    [Fact]
    public void ThePluginsEffectTypesGiveTheCollectionTheirInfos()
    {
        string path = CompilePlugin("TestFillPlugin2", PluginSource);
        AssemblyLoadContext context = new("TestFillPlugin2", isCollectible: true);
        try
        {
            Assert.Contains(path, PluginUtil.EnumeratePluginFilePaths(EffectsDir, "*.dll"));
            Assembly assembly = context.LoadFromAssemblyPath(path);
            MethodInfo enumerate = typeof(EffectsCollection).GetMethod("EnumeratePluginInfosFromPluginType", BindingFlags.Instance | BindingFlags.NonPublic)!;
            var collection = new EffectsCollection();

            IEffectInfo2 info = Assert.Single(PluginUtil.GetTypesFromAssembly(assembly).SelectMany(type => (IEnumerable<IEffectInfo2>)enumerate.Invoke(collection, [type])!));
            Assert.Equal("Plugin Fill", info.Name);
        }
        finally
        {
            context.Unload();
            File.Delete(path);
        }
    }

    // A shim flags the assembly by its name, version and attributes; a later version than the
    // shim's last is loaded as any other. (The loader map asks every shim in turn; on Linux it
    // stops at the option-based library's loader, whose lock is Windows's.)
    [Theory]
    [InlineData("1.2.2.0", true)]
    [InlineData("1.3.0.0", false)]
    public void AShimFlagsTheAssemblyItNames(string version, bool flagged)
    {
        string dir = Path.Combine(Path.GetTempPath(), "PluginsTests." + Guid.NewGuid().ToString("N"));
        string path = CompilePlugin("Stickman", $$"""
            using System.Reflection;
            [assembly: AssemblyVersion("{{version}}")]
            [assembly: AssemblyTitle("StickMan")]
            [assembly: AssemblyCompany("Alex Sample (aka Nemo Exemplum)")]
            [assembly: AssemblyDescription("Renders stick figures with movable body parts.")]
            """, dir);
        try
        {
            using var shim = new PaintDotNet.Effects.Compatibility.StickManShim();
            Assert.Equal(flagged, shim.CheckIfNeedsShimming(new PaintDotNet.Runtime.Loader.AssemblyMetadata(path)));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    // The transform of the shims for plugins that read a bitmap lock's buffer size as 64 bits:
    // the call becomes a call of the program's detour, which takes the lock as its argument.
    [Fact]
    public void TheBufferSizeTransformDetoursTheCall()
    {
        string[] il =
        [
            ".assembly extern /*23000001*/ System.Runtime",
            "{",
            "}",
            ".assembly extern /*23000002*/ Editor",
            "{",
            "}",
            ".assembly /*20000001*/ TestPlugin",
            "{",
            "}",
            "    IL_0008:  callvirt   instance uint32 [Editor/*23000002*/]PaintDotNet.Imaging.IBitmapLock/*02000005*/::get_BufferSize() /* 6F0000AB */",
        ];

        string[] result = new BitmapLockBufferSizeUInt64ToUInt32Transform().Transform(il).ToArray();

        string call = Assert.Single(result, line => line.Contains("IL_0008"));
        Assert.Contains("call   uint32 [Editor/*23000002*/]PaintDotNet.Imaging.BitmapLockDetours/*", call);
        Assert.Contains("::GetBufferSizeUInt32(class [Editor]PaintDotNet.Imaging.IBitmapLock)", call);
    }
}
