/*
 * Exercises the property and settings layers. A PropertyCollection from CreateProps is clamped,
 * bound by a read-only rule, cloned, and copied through string pairs. A default ControlInfo config
 * UI is built over it and then edited. Settings classes persist through MemoryStorage, a
 * dictionary keyed by hive and path. Several settings instances share one storage so that a new
 * instance reads what an earlier one wrote, and writing that dictionary directly seeds damaged or
 * system-wide values.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Gpu;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using Xunit;

namespace Editor.Tests;

public class PropertySystemTests
{
    /// <summary>
    /// The enum members serve as property names, so lookups such as props[Names.Color] need no
    /// string literals.
    /// </summary>
    private enum Names
    {
        Radius,
        UseCustomColor,
        Color,
        Mode,
    }

    private enum Mode
    {
        Fast,
        Exact,
    }

    /// <summary>
    /// A new collection is built on each call so no test sees another's edits. UseCustomColor
    /// starts false, so Color starts read-only under the rule.
    /// </summary>
    private static PropertyCollection CreateProps()
    {
        return new PropertyCollection(
            [
                new Int32Property(Names.Radius, 10, 1, 100),
                new BooleanProperty(Names.UseCustomColor, false),
                new Int32Property(Names.Color, 0, 0, 0xffffff),
                StaticListChoiceProperty.CreateForEnum(Names.Mode, Mode.Exact),
            ],
            [
                // the colour can be edited only while UseCustomColor is true
                new ReadOnlyBoundToBooleanRule(Names.Color, Names.UseCustomColor, inverse: true),
            ]);
    }

    [Fact]
    public void ValueIsClampedToItsRange()
    {
        PropertyCollection props = CreateProps();
        var radius = props.GetProperty<Int32Property>(Names.Radius);

        // Out-of-range values are clamped, not refused: 500 becomes the maximum 100 and -3 becomes
        // the minimum 1. Settings act differently and throw (see the Brightness assignment of
        // 101).
        radius.Value = 500;
        Assert.Equal(100, radius.Value);
        radius.Value = -3;
        Assert.Equal(1, radius.Value);
        radius.Value = 42;
        Assert.Equal(42, radius.Value);
    }

    [Fact]
    public void RuleDisablesOnePropertyByAnothersValue()
    {
        PropertyCollection props = CreateProps();
        Property color = props[Names.Color];
        Property useCustomColor = props[Names.UseCustomColor];

        Assert.True(color.ReadOnly);
        // A read-only property throws ReadOnlyException on assignment rather than ignoring the
        // write.
        Assert.Throws<ReadOnlyException>(() => color.Value = 0x123456);

        useCustomColor.Value = true;
        Assert.False(color.ReadOnly);
        // This value outlives the later switch back to read-only, and the clone below expects to
        // find 0x123456.
        color.Value = 0x123456;
        Assert.Equal(0x123456, color.Value);

        useCustomColor.Value = false;
        Assert.True(color.ReadOnly);

        // a clone has its own properties, with the same values, and the rule is bound to them
        props[Names.Radius].Value = 42;
        props[Names.Mode].Value = Mode.Fast;
        PropertyCollection clone = props.Clone();
        Assert.Equal(42, clone[Names.Radius].Value);
        Assert.Equal(Mode.Fast, clone[Names.Mode].Value);
        // Values are copied even into a property that is read-only in the clone.
        Assert.Equal(0x123456, clone[Names.Color].Value);
        Assert.True(clone[Names.Color].ReadOnly);
        clone[Names.UseCustomColor].Value = true;
        Assert.False(clone[Names.Color].ReadOnly);
        // Only the clone's Color became editable, so each collection's rule watches its own
        // properties.
        Assert.True(props[Names.Color].ReadOnly);
    }

    [Fact]
    public void ValuesRoundTripThroughText()
    {
        PropertyCollection props = CreateProps();
        props[Names.Radius].Value = 33;
        props[Names.Mode].Value = Mode.Fast;
        var pairs = new List<KeyValuePair<string, string>>();
        // Every property is written out as a name/value text pair.
        props.CopyTo(pairs);

        PropertyCollection other = CreateProps();
        // A pair that names no property is ignored without an exception, while the known names are
        // parsed back, the enum included.
        other.CopyFrom(pairs.Append(new KeyValuePair<string, string>("NoLongerThere", "1")));
        Assert.Equal(33, other[Names.Radius].Value);
        Assert.Equal(Mode.Fast, other[Names.Mode].Value);
    }

    [Fact]
    public void DefaultConfigUIFindsEachPropertysControl()
    {
        PropertyCollection props = CreateProps();
        // Builds one control per property. The Set methods report through their bool result
        // whether a control for that name was found.
        ControlInfo configUI = ControlInfo.CreateDefaultConfigUI(props);

        Assert.True(configUI.SetPropertyControlValue(Names.Radius, ControlInfoPropertyNames.DisplayName, "Radius (px)"));
        Assert.True(configUI.SetPropertyControlType(Names.Mode, PropertyControlType.RadioButton));
        // An unknown property name gives false instead of throwing.
        Assert.False(configUI.SetPropertyControlValue("Absent", ControlInfoPropertyNames.DisplayName, "x"));

        // The result is nullable, and the name is known to exist here, hence the null-forgiving
        // operator.
        PropertyControlInfo mode = configUI.FindControlForPropertyName(Names.Mode)!;
        // Display names are attached per choice value, so Exact keeps its own name.
        mode.SetValueDisplayName(Mode.Fast, "Quick");
        Assert.Equal(PropertyControlType.RadioButton, mode.ControlType.Value);
        Assert.Equal("Quick", mode.GetValueDisplayName(Mode.Fast));
        Assert.Equal("Radius (px)", configUI.FindControlForPropertyName(Names.Radius)!.ControlProperties[ControlInfoPropertyNames.DisplayName].Value);
    }

    /// <summary>
    /// Keeps values in memory keyed by (hive, path). Setting null removes the entry so the setting
    /// reads its default next time, and every write reports success. The Values dictionary is
    /// public so tests can plant stored text directly.
    /// </summary>
    private sealed class MemoryStorage : SettingsStorageHandler
    {
        public readonly Dictionary<(SettingsHive, string), string> Values = new();

        protected override bool OnTryGet(SettingsHive hive, string name, [NotNullWhen(true)] out string? value)
        {
            return this.Values.TryGetValue((hive, name), out value);
        }

        protected override bool OnTrySet(SettingsHive hive, string name, string? value)
        {
            if (value is null)
            {
                this.Values.Remove((hive, name));
            }
            else
            {
                this.Values[(hive, name)] = value;
            }

            return true;
        }

        /// <summary>
        /// System-wide values can only be planted in Values directly, never written through a
        /// setting.
        /// </summary>
        protected override bool OnQueryCanSetSystemWideValue() => false;
    }

    /// <summary>
    /// A settings tree with one section. GetSettingPath prefixes the section path, which gives
    /// storage keys such as "Canvas/Brightness". The constructor registers the section before
    /// calling EndInit.
    /// </summary>
    private sealed class TestSettings : SettingsBase
    {
        public sealed class CanvasSection : SettingsSection
        {
            public readonly Int32Setting Brightness;
            public readonly BooleanSetting EnableDropShadow;
            public readonly EnumSetting<Mode> Mode;

            public CanvasSection(string path)
                : base(path)
            {
                // Brightness defaults to 50 within 0..100. EnableDropShadow is the only setting
                // whose scope lets a system-wide value override it.
                this.Brightness = AddSetting(new Int32Setting(GetSettingPath("Brightness"), SettingScope.CurrentUser, 50, 0, 100));
                this.EnableDropShadow = AddSetting(new BooleanSetting(GetSettingPath("EnableDropShadow"), SettingScope.CurrentUserWithSystemWideOverride, true));
                // Inside this class the name Mode means the field, so the enum has to be qualified
                // by its outer class.
                this.Mode = AddSetting(new EnumSetting<Mode>(GetSettingPath("Mode"), SettingScope.CurrentUser, PropertySystemTests.Mode.Exact));
            }
        }

        public readonly CanvasSection Canvas;

        public TestSettings(SettingsStorageHandler storage)
            : base(storage)
        {
            this.Canvas = RegisterSectionDuringCtor(new CanvasSection("Canvas"));
            EndInit();
        }
    }

    [Fact]
    public void SettingChangedSavedAndReadBack()
    {
        var storage = new MemoryStorage();
        var settings = new TestSettings(storage);
        Assert.Equal(50, settings.Canvas.Brightness.Value);

        int? seen = null;
        // The typed event hands over the new int directly.
        settings.Canvas.Brightness.ValueChangedT += (s, e) => seen = e.NewValue;
        settings.Canvas.Brightness.Value = 75;
        settings.Canvas.Mode.Value = Mode.Fast;
        Assert.Equal(75, seen);
        // Values are stored as text under the CurrentUser hive, at the section path plus the
        // setting name.
        Assert.Equal("75", storage.Values[(SettingsHive.CurrentUser, "Canvas/Brightness")]);
        Assert.Throws<ArgumentOutOfRangeException>(() => settings.Canvas.Brightness.Value = 101);

        var reread = new TestSettings(storage);
        Assert.Equal(75, reread.Canvas.Brightness.Value);
        Assert.Equal(Mode.Fast, reread.Canvas.Mode.Value);
        // Lookup by path ignores case: "canvas/brightness" finds the same object.
        Assert.Same(reread.Canvas.Brightness, reread["canvas/brightness"]);

        // a stored value out of range or unreadable gives the default
        storage.Values[(SettingsHive.CurrentUser, "Canvas/Brightness")] = "900";
        storage.Values[(SettingsHive.CurrentUser, "Canvas/Mode")] = "NoSuchMode";
        var damaged = new TestSettings(storage);
        // "900" is outside 0..100 and "NoSuchMode" names no enum member, so both fall back to
        // their defaults, 50 and Exact.
        Assert.Equal(50, damaged.Canvas.Brightness.Value);
        Assert.Equal(Mode.Exact, damaged.Canvas.Mode.Value);

        // a system-wide value overrides the user's and makes the setting read-only
        storage.Values[(SettingsHive.CurrentUser, "Canvas/EnableDropShadow")] = "True";
        storage.Values[(SettingsHive.SystemWide, "Canvas/EnableDropShadow")] = "False";
        var managed = new TestSettings(storage);
        Assert.False(managed.Canvas.EnableDropShadow.Value);
        // The override shows in the value (False over the user's True) and in IsReadOnly.
        Assert.True(managed.Canvas.EnableDropShadow.IsReadOnly);
        Assert.Throws<ReadOnlyException>(() => managed.Canvas.EnableDropShadow.Value = true);
    }

    [Fact]
    public void ToolSettingSavedAndReadBackThroughToolsSection()
    {
        var storage = new MemoryStorage();
        // Only the Tools section of ToolSettings is kept. The brush size default is 2.0.
        AppSettings.ToolsSection tools = new ToolSettings(storage).Tools;
        Assert.Equal(2.0f, tools.Brush.Size.Value);

        tools.Brush.Size.Value = 12.5f;
        tools.FloodMode.Value = FloodMode.Global;
        // Floats are written as their shortest text: 12.5 as "12.5" and, below, 7.0 as "7".
        Assert.Equal("12.5", storage.Values[(SettingsHive.CurrentUser, "Tools/Brush/Size")]);
        // Because this assignment throws, Tolerance keeps its default, which the reread below
        // finds as 0.5.
        Assert.Throws<ArgumentOutOfRangeException>(() => tools.Tolerance.Value = 1.5f);

        AppSettings.ToolsSection reread = new ToolSettings(storage).Tools;
        Assert.Equal(12.5f, reread.Brush.Size.Value);
        Assert.Equal(FloodMode.Global, reread.FloodMode.Value);
        Assert.Equal(0.5f, reread.Tolerance.Value);

        // the defaults the user saved stand apart, under "ToolDefaults", in the same storage
        new AppSettings(storage).ToolDefaults.Brush.Size.Value = 7.0f;
        Assert.Equal("7", storage.Values[(SettingsHive.CurrentUser, "ToolDefaults/Brush/Size")]);
        Assert.Equal(7.0f, new AppSettings(storage).ToolDefaults.Brush.Size.Value);
        // Writing ToolDefaults left the Tools brush size untouched at 12.5.
        Assert.Equal(12.5f, new ToolSettings(storage).Tools.Brush.Size.Value);
    }

    [Fact]
    public void GpuChoiceSavedAndReadBack()
    {
        var storage = new MemoryStorage();
        var settings = new AppSettings(storage);
        // The default choice is a shared instance, so it is compared by reference.
        Assert.Same(GpuChoice.Default, settings.Graphics.RenderingGpuChoice.Value);

        // an adapter is named by its IDs; its description may hold the separator
        var adapter = new GpuChoice(0x10DE, 0x2484, 0x1, 0xA1, "Vendor; Model 8GB");
        settings.Graphics.RenderingGpuChoice.Value = adapter;
        GpuChoice reread = new AppSettings(storage).Graphics.RenderingGpuChoice.Value;
        // A specific adapter is compared by value, and the description survives even though it
        // contains "; ".
        Assert.Equal(adapter, reread);
        Assert.Equal(GpuChoiceType.SpecificAdapter, reread.Type);
        Assert.Equal("Vendor; Model 8GB", reread.GetDisplayName());
        // Changing only the fourth ID makes the choices unequal.
        Assert.NotEqual(new GpuChoice(0x10DE, 0x2484, 0x1, 0xA2, "Vendor; Model 8GB"), reread);

        settings.Graphics.RenderingGpuChoice.Value = GpuChoice.Software;
        // Software is stored by name and read back as the same shared instance.
        Assert.Equal("Software", storage.Values[(SettingsHive.CurrentUser, "Graphics/RenderingGpuChoice")]);
        Assert.Same(GpuChoice.Software, new AppSettings(storage).Graphics.RenderingGpuChoice.Value);
        Assert.Equal(2, AppSettings.EffectsSection.GetDefaultQualityLevelGpu(GpuChoice.Software));

        // Stored text with the type but only one ID cannot be read, so the default choice is used.
        storage.Values[(SettingsHive.CurrentUser, "Graphics/RenderingGpuChoice")] = "SpecificAdapter;10DE";
        Assert.Same(GpuChoice.Default, new AppSettings(storage).Graphics.RenderingGpuChoice.Value);
    }
}
