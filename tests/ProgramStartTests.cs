/*
 * Covers the program's start and menu jobs that run without a window. Start records the instance
 * and its arguments and picks out the files to open. SelectAllFunction and its undo are run on a
 * bare workspace. The tests also cover the read-only settings view given to effect plugins, DPI
 * rescaling, and the synchronization context installed over the window system's. These tests touch
 * process-wide state such as AppSettings and Program.Instance, and the xUnit collection keeps them
 * from running in parallel with others in it.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using PaintDotNet;
using PaintDotNet.AppModel;
using PaintDotNet.Effects;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using Xunit;

namespace Editor.Tests;

// What the program's start does before its first window, and the jobs of the main window's menus
// that run without one (Windows Forms does not run here, so they run on a workspace of the test's
// own rather than on a DocumentWorkspace).
[Collection("Program settings")]
public class ProgramStartTests
{
    /// <summary>
    /// SelectAllFunction takes the selection bounds from Document's size and writes them into
    /// Selection.
    /// </summary>
    private sealed class Workspace(Document document) : IHistoryWorkspace
    {
        public Document Document { get; set; } = document;
        public Selection Selection { get; } = new();
        public Layer ActiveLayer => Document.Layers[ActiveLayerIndex];
        public int ActiveLayerIndex { get; set; }
    }

    [Fact]
    public void StartMakesTheRunningInstanceAndTakesTheFilesToOpenFromTheCommandLine()
    {
        string nested = Path.Combine("pictures", "b.jpg");
        // Of the five arguments, only the two paths come back as files to open, each made absolute
        // against the current directory. The switches and the blank entry are left out.
        Program program = Program.Start(["/test", "-x", "a.png", " ", nested]);

        Assert.Same(program, Program.Instance);
        Assert.Equal(CultureInfo.CurrentUICulture, PdnResources.Culture);
        Assert.Equal(5, program.Args.Count);
        Assert.Equal([Path.GetFullPath("a.png"), Path.GetFullPath(nested)], program.GetFilesToOpen());
    }

    [Fact]
    public void SelectAllSelectsTheDocumentAndItsUndoPutsTheOldSelectionBack()
    {
        Workspace workspace = new(new Document(40, 30));
        HistoryMemento? memento = new SelectAllFunction().Execute(workspace);

        Assert.NotNull(memento);
        Assert.Equal(new RectInt32(0, 0, 40, 30), workspace.Selection.GetBounds());

        // PerformUndo is called directly, without a HistoryStack, and restores the earlier empty
        // selection.
        memento.PerformUndo(null);
        Assert.True(workspace.Selection.IsEmpty);
    }

    [Fact]
    public void PluginsReadOnlyTheSettingsTheirKindMaySee()
    {
        // AppSettings is process-wide and initialized once with no backing storage, and later
        // tests reuse it.
        if (!AppSettings.IsInitialized)
        {
            AppSettings.Initialize(NullStorageHandler.Instance);
        }

        ServiceProviderForEffects services = new();
        ISettingsService settings = Assert.IsAssignableFrom<ISettingsService>(services.GetService(typeof(ISettingsService)));

        Assert.Equal("Effects/DefaultQualityLevel", settings.GetSetting("Effects/DefaultQualityLevel").Path);
        // UI/Language lies outside the effects' settings, so the plugin view reports it as missing
        // instead of returning it.
        Assert.Throws<KeyNotFoundException>(() => settings.GetSetting("UI/Language"));
        Assert.Same(AppInfoService.Instance, services.GetService(typeof(IAppInfoService)));
    }

    [Fact]
    public void PluginsCannotWriteTheSettingsTheyRead()
    {
        if (!AppSettings.IsInitialized)
        {
            AppSettings.Initialize(NullStorageHandler.Instance);
        }

        ServiceProviderForEffects services = new();
        ISettingsService settings = Assert.IsAssignableFrom<ISettingsService>(services.GetService(typeof(ISettingsService)));
        ISetting<int> setting = Assert.IsAssignableFrom<ISetting<int>>(settings.GetSetting("Effects/DefaultQualityLevel"));
        int value = setting.Value;

        // The write uses a value different from the current one, so a write that went through
        // would show up in the check below.
        Assert.Throws<ReadOnlyException>(() => setting.Value = value == 1 ? 2 : 1);
        Assert.Equal(value, AppSettings.Instance.Effects.DefaultQualityLevel.Value);
    }

    [Fact]
    public void UIScaleRescalesArtMadeFor96DpiToTheDisplay()
    {
        UIScaleFactor display = new(144);

        // 144 DPI is 1.5 times 96. So 16 px becomes 24, 85 x 24 DIPs becomes 127.5 x 36 and is
        // rounded to 128 x 36, and 1 DIP's 1.5 becomes 2.
        Assert.Equal(24, UIScaleFactor.RescalePixelsInt(16, UIScaleFactor.Legacy, display));
        Assert.Equal(new SizeInt32(128, 36), display.ConvertDipsToPixelsInt(new SizeDouble(85, 24)));
        Assert.Equal(2, display.ConvertDipsToPixelsInt(1));
    }

    // The window system's context as the UI thread's pump: it keeps what is posted to it until
    // the test runs it.
    private sealed class PumpContext : SynchronizationContext
    {
        public List<(SendOrPostCallback Callback, object? State)> Posted { get; } = [];

        public override void Post(SendOrPostCallback d, object? state) => Posted.Add((d, state));
    }

    [Fact]
    public void TheSynchronizationContextGoesOverTheWindowSystemsAndRunsPostedWorkByPriority()
    {
        List<string> ran = [];
        Exception? failure = null;
        // The context is installed on a thread of its own, which leaves the test runner's context
        // untouched. Any failure is captured and checked after Join.
        Thread uiThread = new(() =>
        {
            try
            {
                PumpContext pump = new();
                SynchronizationContext.SetSynchronizationContext(pump);
                // Installing wraps the pump already current on this thread and makes the new
                // context Current. Uninstall later puts the pump back.
                PaintDotNet.Threading.PdnSynchronizationContext context = Program.InstallSynchronizationContext();

                Assert.Same(context, SynchronizationContext.Current);
                Assert.True(context.CheckAccess());
                context.Post(_ => ran.Add("low"), null, PaintDotNet.Threading.SendOrPostPriority.Low);
                context.Post(_ => ran.Add("normal"), null);
                context.Post(_ => ran.Add("high"), null, PaintDotNet.Threading.SendOrPostPriority.High);

                // One drain is posted to the pump for the three callbacks.
                (SendOrPostCallback drain, object? state) = Assert.Single(pump.Posted);
                // Running the single drain executes the queued callbacks high first, then normal,
                // then low, whatever order they were posted in.
                drain(state);
                context.Uninstall();
                Assert.Same(pump, SynchronizationContext.Current);
            }
            catch (Exception ex)
            {
                failure = ex;
            }
        });

        uiThread.Start();
        uiThread.Join();

        Assert.Null(failure);
        Assert.Equal(["high", "normal", "low"], ran);
    }
}
