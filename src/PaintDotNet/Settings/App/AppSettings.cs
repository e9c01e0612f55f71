/*
 * Builds the program's settings object: one root that registers its sections, each section adding
 * its settings with a path made from the section's path and the member's name, a scope, a default
 * value and, for numbers, a range. Initialize publishes a single instance through an atomic
 * compare-and-swap, and Instance reads it back. The constructor registers every section before
 * calling EndInit. The tool settings are not registered here; Tools and ToolDefaults build their
 * own settings objects over the same storage handler on first use.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.VisualStyling;
using System;
using System.Globalization;

namespace PaintDotNet.Settings.App;

/// <summary>
/// The program's settings, by section ("UI/Language", "Canvas/EnableDropShadow", ...). The one
/// instance is made by Initialize over the storage the program uses (the registry on Windows, or
/// NullStorageHandler where nothing is to be kept).
/// </summary>
internal sealed partial class AppSettings
    : SettingsBase
{
    /// <summary>
    /// Null until Initialize succeeds; it is only ever written by the compare-and-swap in
    /// Initialize.
    /// </summary>
    private static AppSettings? instance;

    /// <summary>
    /// Throws InvalidOperationException before Initialize.
    /// </summary>
    public static AppSettings Instance => instance ?? throw new InvalidOperationException("AppSettings.Initialize has not been called");

    /// <summary>
    /// Lets code check for the instance without the exception that Instance throws while it is
    /// still null.
    /// </summary>
    public static bool IsInitialized => instance is not null;

    /// <summary>
    /// Makes the instance over storageHandler; a second call throws InvalidOperationException.
    /// </summary>
    public static void Initialize(SettingsStorageHandler storageHandler)
    {
        ArgumentNullException.ThrowIfNull(storageHandler);

        // The whole object is built before it is published, so a reader of Instance never sees one
        // whose sections are unset. A second call still builds a complete instance before it finds
        // the field taken and throws.
        var newInstance = new AppSettings(storageHandler);

        // Atomic, so if two threads initialize at once only one instance is stored and the other
        // call throws.
        if (System.Threading.Interlocked.CompareExchange(ref instance, newInstance, null) is not null)
        {
            throw new InvalidOperationException("AppSettings is already initialized");
        }
    }

    public readonly UISection UI;
    public readonly FileSection File;
    public readonly PluginsSection Plugins;
    public readonly PenAndTabletSection PenAndTablet;
    public readonly EffectsSection Effects;
    public readonly CanvasSection Canvas;
    public readonly GraphicsSection Graphics;
    public readonly FileTypesSection FileTypes;
    public readonly UpdatesSection Updates;

    public AppSettings(SettingsStorageHandler storageHandler)
        : base(storageHandler)
    {
        // Each string becomes the first component of its settings' paths. All sections are
        // registered here, ahead of EndInit at the end of the constructor.
        this.UI = RegisterSectionDuringCtor(new UISection("UI"));
        this.File = RegisterSectionDuringCtor(new FileSection("File"));
        this.Plugins = RegisterSectionDuringCtor(new PluginsSection("Plugins"));
        this.PenAndTablet = RegisterSectionDuringCtor(new PenAndTabletSection("PenAndTablet"));
        this.Effects = RegisterSectionDuringCtor(new EffectsSection("Effects"));
        this.Canvas = RegisterSectionDuringCtor(new CanvasSection("Canvas"));
        this.Graphics = RegisterSectionDuringCtor(new GraphicsSection("Graphics"));
        // Only this section is given the storage handler, because its save-option keys come from
        // the file types at run time and are read and written through the handler directly.
        this.FileTypes = RegisterSectionDuringCtor(new FileTypesSection("FileTypes", storageHandler));
        this.Updates = RegisterSectionDuringCtor(new UpdatesSection("Updates"));
        EndInit();
    }

    internal sealed class UISection
        : SettingsSection
    {
        public readonly CultureInfoSetting Language;
        public readonly BooleanSetting TranslucentWindows;
        public readonly EnumSetting<AeroColorScheme> AeroColorScheme;
        public readonly EnumSetting<TextAntialiasMode> DefaultTextAntialiasMode;
        public readonly EnumSetting<TextRenderingMode> DefaultTextRenderingMode;
        public readonly BooleanSetting EnableAnimations;
        public readonly BooleanSetting EnableOverscroll;

        public UISection(string path)
            : base(path)
        {
            // The default is whatever UI culture the thread has when the settings are built. A
            // system-wide value can override the user's choice.
            this.Language = AddSetting(new CultureInfoSetting(GetSettingPath(nameof(Language)), SettingScope.CurrentUserWithSystemWideOverride, CultureInfo.CurrentUICulture));
            this.TranslucentWindows = AddSetting(new BooleanSetting(GetSettingPath(nameof(TranslucentWindows)), SettingScope.CurrentUser, true));
            this.AeroColorScheme = AddSetting(new EnumSetting<AeroColorScheme>(GetSettingPath(nameof(AeroColorScheme)), SettingScope.CurrentUser, VisualStyling.AeroColorScheme.Light));
            this.DefaultTextAntialiasMode = AddSetting(new EnumSetting<TextAntialiasMode>(GetSettingPath(nameof(DefaultTextAntialiasMode)), SettingScope.CurrentUser, TextAntialiasMode.Default));
            this.DefaultTextRenderingMode = AddSetting(new EnumSetting<TextRenderingMode>(GetSettingPath(nameof(DefaultTextRenderingMode)), SettingScope.CurrentUser, TextRenderingMode.Default));
            this.EnableAnimations = AddSetting(new BooleanSetting(GetSettingPath(nameof(EnableAnimations)), SettingScope.CurrentUser, true));
            this.EnableOverscroll = AddSetting(new BooleanSetting(GetSettingPath(nameof(EnableOverscroll)), SettingScope.CurrentUser, true));
        }
    }

    internal sealed class FileSection
        : SettingsSection
    {
        /// <summary>
        /// The folder the last open or save dialog was in; empty until one is used.
        /// </summary>
        public readonly StringSetting DialogDirectory;

        public FileSection(string path)
            : base(path)
        {
            // An empty string is the default, so callers must treat empty as meaning no folder
            // yet.
            this.DialogDirectory = AddSetting(new StringSetting(GetSettingPath(nameof(DialogDirectory)), SettingScope.CurrentUser, string.Empty));
        }
    }

    internal sealed class PluginsSection
        : SettingsSection
    {
        public readonly BooleanSetting AllowLoadingPluginsFromUserLocations;
        public readonly BooleanSetting EnablePatchedAssemblyCache;

        public PluginsSection(string path)
            : base(path)
        {
            // An administrator can lock these for every user with a system-wide value.
            this.AllowLoadingPluginsFromUserLocations = AddSetting(new BooleanSetting(GetSettingPath(nameof(AllowLoadingPluginsFromUserLocations)), SettingScope.CurrentUserWithSystemWideOverride, true));
            // Shares its scope with the setting above: a system-wide value overrides the user's.
            this.EnablePatchedAssemblyCache = AddSetting(new BooleanSetting(GetSettingPath(nameof(EnablePatchedAssemblyCache)), SettingScope.CurrentUserWithSystemWideOverride, true));
        }
    }

    internal sealed class PenAndTabletSection
        : SettingsSection
    {
        public readonly BooleanSetting EnablePointerInput;

        public PenAndTabletSection(string path)
            : base(path)
        {
            this.EnablePointerInput = AddSetting(new BooleanSetting(GetSettingPath(nameof(EnablePointerInput)), SettingScope.CurrentUser, true));
        }
    }

    internal sealed class EffectsSection
        : SettingsSection
    {
        /// <summary>
        /// These bound both quality settings, so a stored value outside 1 to 5 is out of their
        /// range.
        /// </summary>
        public const int MinQualityLevel = 1;
        public const int MaxQualityLevel = 5;

        /// <summary>
        /// The quality that effects rendered on the CPU start with ("Effects/DefaultQualityLevel").
        /// </summary>
        public readonly Int32Setting DefaultQualityLevel;

        /// <summary>
        /// The quality that effects rendered on the GPU start with; the graphics page sets it from
        /// the chosen GPU.
        /// </summary>
        public readonly Int32Setting DefaultQualityLevelGpu;

        public EffectsSection(string path)
            : base(path)
        {
            // The CPU default of 2 and the GPU default of 3 below are the same numbers
            // GetDefaultQualityLevelGpu returns.
            this.DefaultQualityLevel = AddSetting(new Int32Setting(GetSettingPath(nameof(DefaultQualityLevel)), SettingScope.CurrentUser, 2, MinQualityLevel, MaxQualityLevel));
            this.DefaultQualityLevelGpu = AddSetting(new Int32Setting(GetSettingPath(nameof(DefaultQualityLevelGpu)), SettingScope.CurrentUser, 3, MinQualityLevel, MaxQualityLevel));
        }

        /// <summary>
        /// The quality GPU effects start with on the chosen GPU: on the software rasterizer they
        /// run on the CPU, so they start at the CPU effects' default.
        /// </summary>
        public static int GetDefaultQualityLevelGpu(Gpu.GpuChoice gpuChoice)
        {
            ArgumentNullException.ThrowIfNull(gpuChoice);
            // For example, a software choice gives 2, matching DefaultQualityLevel's default, and
            // any other choice gives 3, matching DefaultQualityLevelGpu's default.
            return gpuChoice.Type == Gpu.GpuChoiceType.Software ? 2 : 3;
        }
    }

    internal sealed partial class CanvasSection
        : SettingsSection
    {
        /// <summary>
        /// How far the checkerboard under transparent pixels is lightened, from 0 to 0.25.
        /// </summary>
        public readonly DoubleSetting CheckerboardBrightness;
        public readonly BooleanSetting EnableDropShadow;
        public readonly BooleanSetting EnableCustomBorderColor;

        public CanvasSection(string path)
            : base(path)
        {
            // Default 0.0, the low end of the 0 to 0.25 range.
            this.CheckerboardBrightness = AddSetting(new DoubleSetting(GetSettingPath(nameof(CheckerboardBrightness)), SettingScope.CurrentUser, 0.0, 0.0, 0.25));
            this.EnableDropShadow = AddSetting(new BooleanSetting(GetSettingPath(nameof(EnableDropShadow)), SettingScope.CurrentUser, true));
            this.EnableCustomBorderColor = AddSetting(new BooleanSetting(GetSettingPath(nameof(EnableCustomBorderColor)), SettingScope.CurrentUser, false));
            // CustomBorderColor's backing field is null until this call, so it runs inside the
            // constructor, after the three settings above are added.
            AddColorSettings();
        }

        /// <summary>
        /// CustomBorderColor is declared with the colour types, in AppSettings.Colors.cs.
        /// </summary>
        partial void AddColorSettings();
    }

    internal sealed class GraphicsSection
        : SettingsSection
    {
        public readonly BooleanSetting EnableHardwareAccelerationForUI;
        public readonly BooleanSetting EnableUseGpuOfDisplayWithWindow;
        public readonly BooleanSetting EnableWindowsAdvancedColor;

        /// <summary>
        /// The GPU that renders the canvas and the GPU effects.
        /// </summary>
        public readonly GpuChoiceSetting RenderingGpuChoice;

        public GraphicsSection(string path)
            : base(path)
        {
            // Like the plugin settings, this one can be fixed for every user by a system-wide
            // value; the other graphics settings are per user only.
            this.EnableHardwareAccelerationForUI = AddSetting(new BooleanSetting(GetSettingPath(nameof(EnableHardwareAccelerationForUI)), SettingScope.CurrentUserWithSystemWideOverride, true));
            this.EnableUseGpuOfDisplayWithWindow = AddSetting(new BooleanSetting(GetSettingPath(nameof(EnableUseGpuOfDisplayWithWindow)), SettingScope.CurrentUser, true));
            this.EnableWindowsAdvancedColor = AddSetting(new BooleanSetting(GetSettingPath(nameof(EnableWindowsAdvancedColor)), SettingScope.CurrentUser, true));
            // The GPU setting starts at Gpu.GpuChoice.Default;
            // EffectsSection.GetDefaultQualityLevelGpu maps a choice to a starting GPU quality
            // level.
            this.RenderingGpuChoice = AddSetting(new GpuChoiceSetting(GetSettingPath(nameof(RenderingGpuChoice)), SettingScope.CurrentUser, Gpu.GpuChoice.Default));
        }
    }
}
