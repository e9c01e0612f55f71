/*
 * Drives UpdatesStateMachine against manifest JSON written to a temporary file, whose path is put
 * in the ManifestUrl setting. Each result is checked by the type of the final state: update
 * available, up to date, or error. The service is initialized once and reused by later calls.
 */
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.Updates;
using Xunit;

namespace Editor.Tests;

// Shares the program's settings and update service with ProgramStartTests, so the two do not run side by side.
[Collection("Program settings")]
public class UpdatesTests
{
    private static UpdatesStateMachine CheckForUpdates(string manifestText)
    {
        // The service can be initialized only once in the process, so later calls reuse the first
        // settings.
        if (!UpdatesService.IsInitialized)
        {
            string dir = Path.Combine(Path.GetTempPath(), "UpdatesTests-" + Guid.NewGuid().ToString("N"));
            UpdatesService.Initialize(new AppSettings(new FileStorageHandler(Path.Combine(dir, "user"), Path.Combine(dir, "system"))).Updates);
        }

        // Each call writes its own manifest file, which the finally block deletes.
        string manifestPath = Path.Combine(Path.GetTempPath(), "manifest-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(manifestPath, manifestText);

        try
        {
            // as a try points the check at a manifest on this machine: the setting read where the
            // server's address is
            UpdatesService.Instance.Settings.ManifestUrl.Value = manifestPath;
            // With the milestone set to Final, beta releases are not offered.
            UpdatesService.Instance.Settings.Milestone.Value = ReleaseMilestone.Final;

            UpdatesStateMachine stateMachine = new();
            stateMachine.Start();
            Assert.IsType<StartupState>(stateMachine.CurrentState);
            // From StartupState a single Continue runs the check through to a finished state
            // before the call returns.
            stateMachine.ProcessInput(UpdatesAction.Continue);
            Assert.True(stateMachine.IsFinished);
            return stateMachine;
        }
        finally
        {
            File.Delete(manifestPath);
        }
    }

    private static string Manifest(params (string Version, string Milestone)[] releases)
    {
        // The $$ raw strings make single braces literal JSON, while {{...}} still interpolates.
        string list = string.Join(",", releases.Select(r => $$"""{ "version": "{{r.Version}}", "milestone": "{{r.Milestone}}" }"""));
        return $$"""
            {
              "product-name": "Image editor",
              "website-url": "https://www.imaging-app.example/",
              "download-page-url": "https://www.imaging-app.example/download",
              "releases": [ {{list}} ]
            }
            """;
    }

    [Fact]
    public void NewerFinalReleaseIsFoundAndNewerBetaIsNotOffered()
    {
        // Of the three releases only 99.1 is offered, because 100.0 is a beta and the Final
        // milestone excludes it.
        UpdatesStateMachine stateMachine = CheckForUpdates(Manifest(("1.0", "final"), ("99.1", "final"), ("100.0", "beta")));

        UpdateAvailableState available = Assert.IsType<UpdateAvailableState>(stateMachine.CurrentState);
        Assert.Equal(new Version(99, 1), available.Release.Version);
        Assert.Equal(new Uri("https://www.imaging-app.example/download"), available.Manifest.DownloadPageUri);
    }

    [Fact]
    public void OnlyAnOlderReleaseMeansUpToDate()
    {
        UpdatesStateMachine stateMachine = CheckForUpdates(Manifest(("1.0", "final")));

        // The manifest's 1.0 does not count as an update, so the check ends up to date.
        Assert.IsType<UpToDateState>(stateMachine.CurrentState);
    }

    [Fact]
    public void ReleaseWithAnUnknownMilestoneIsAFormatError()
    {
        UpdatesStateMachine stateMachine = CheckForUpdates(Manifest(("99.0", "nightly")));

        UpdatesErrorState error = Assert.IsType<UpdatesErrorState>(stateMachine.CurrentState);
        // "nightly" matches no milestone, and the check ends in an error state that carries a
        // FormatException.
        Assert.IsType<FormatException>(error.Exception);
    }

    [Fact]
    public void CancelAtStartupEndsWithoutACheckAndTakesNoMoreInput()
    {
        // Cancelled at startup, the machine never reads the service's settings.
        UpdatesStateMachine stateMachine = new();
        stateMachine.Start();
        stateMachine.ProcessInput(UpdatesAction.Cancel);

        Assert.IsType<DoneState>(stateMachine.CurrentState);
        // Once the machine is done it rejects any further input.
        Assert.Throws<InvalidOperationException>(() => stateMachine.ProcessInput(UpdatesAction.Continue));
    }
}
