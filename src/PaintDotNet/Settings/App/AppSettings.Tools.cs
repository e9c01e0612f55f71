using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Shapes.Lines;
using PaintDotNet.Tools.Gradient;
using PaintDotNet.Tools.Move;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Settings.App;

internal sealed partial class AppSettings
{
    private ToolDefaultsSettings? toolDefaults;

    /// <summary>
    /// The tool settings the user saved as defaults ("ToolDefaults/..."), in the same storage; the
    /// ones in use are kept apart, in ToolSettings. Made on first use: the tools' settings hold
    /// Windows drawing enums (hatch and dash styles), whose assembly only Windows has, and the
    /// program reads its other settings before it knows it can draw.
    /// </summary>
    public ToolsSection ToolDefaults
    {
        get
        {
            ToolDefaultsSettings? settings = this.toolDefaults;

            if (settings is null)
            {
                settings = new ToolDefaultsSettings(this.StorageHandler);
                settings = System.Threading.Interlocked.CompareExchange(ref this.toolDefaults, settings, null) ?? settings;
            }

            return settings.Tools;
        }
    }

    private sealed class ToolDefaultsSettings
        : SettingsBase
    {
        public readonly ToolsSection Tools;

        public ToolDefaultsSettings(SettingsStorageHandler storageHandler)
            : base(storageHandler)
        {
            this.Tools = RegisterSectionDuringCtor(new ToolsSection("ToolDefaults"));
            EndInit();
        }
    }

    /// <summary>
    /// The tools' drawing settings: colours, blending, antialiasing and each tool family's own
    /// options. The same section stands twice: "Tools" (ToolSettings) holds what the tools use now,
    /// "ToolDefaults" (AppSettings.ToolDefaults) what the user saved as defaults; a setting's path
    /// in one maps to the other by its first component (ToolSettings.ConvertToolsPathToToolDefaultsPath).
    /// </summary>
    internal sealed class ToolsSection
        : SettingsSection
    {
        public readonly ColorBgra32Setting PrimaryColor;
        public readonly ColorBgra32Setting SecondaryColor;
        public readonly BooleanSetting Antialiasing;
        public readonly EnumSetting<ContentBlendMode> BlendMode;

        /// <summary>
        /// The paint bucket's fill: flood mode, colour tolerance (0 to 1) and whether the colours of
        /// all layers are sampled.
        /// </summary>
        public readonly EnumSetting<FloodMode> FloodMode;
        public readonly FloatSetting Tolerance;
        public readonly BooleanSetting SampleAllLayers;
        public readonly EnumSetting<ToleranceAlphaMode> ToleranceAlphaMode;

        /// <summary>
        /// Whether the selection clips the tools' content with hard or antialiased edges.
        /// </summary>
        public readonly EnumSetting<SelectionRenderingQuality> SelectionRenderingQuality;

        public readonly EnumSetting<MoveToolInterpolationMode> MoveToolInterpolationMode;
        public readonly EnumSetting<ToolGammaMode> GammaMode;

        public readonly BrushSection Brush;
        public readonly PenSection Pen;
        public readonly ShapesSection Shapes;
        public readonly GradientSection Gradient;

        public ToolsSection(string path)
            : base(path)
        {
            this.PrimaryColor = AddSetting(new ColorBgra32Setting(GetSettingPath(nameof(PrimaryColor)), SettingScope.CurrentUser, ColorBgra32.FromBgra(0, 0, 0, 255)));
            this.SecondaryColor = AddSetting(new ColorBgra32Setting(GetSettingPath(nameof(SecondaryColor)), SettingScope.CurrentUser, ColorBgra32.FromBgra(255, 255, 255, 255)));
            this.Antialiasing = AddSetting(new BooleanSetting(GetSettingPath(nameof(Antialiasing)), SettingScope.CurrentUser, true));
            this.BlendMode = AddSetting(new EnumSetting<ContentBlendMode>(GetSettingPath(nameof(BlendMode)), SettingScope.CurrentUser, ContentBlendMode.Normal));
            this.FloodMode = AddSetting(new EnumSetting<FloodMode>(GetSettingPath(nameof(FloodMode)), SettingScope.CurrentUser, PaintDotNet.FloodMode.Local));
            this.Tolerance = AddSetting(new FloatSetting(GetSettingPath(nameof(Tolerance)), SettingScope.CurrentUser, 0.5f, 0.0f, 1.0f));
            this.SampleAllLayers = AddSetting(new BooleanSetting(GetSettingPath(nameof(SampleAllLayers)), SettingScope.CurrentUser, false));
            this.ToleranceAlphaMode = AddSetting(new EnumSetting<ToleranceAlphaMode>(GetSettingPath(nameof(ToleranceAlphaMode)), SettingScope.CurrentUser, PaintDotNet.ToleranceAlphaMode.Default));
            this.SelectionRenderingQuality = AddSetting(new EnumSetting<SelectionRenderingQuality>(GetSettingPath(nameof(SelectionRenderingQuality)), SettingScope.CurrentUser, PaintDotNet.Rendering.SelectionRenderingQuality.Antialiased));
            this.MoveToolInterpolationMode = AddSetting(new EnumSetting<MoveToolInterpolationMode>(GetSettingPath(nameof(MoveToolInterpolationMode)), SettingScope.CurrentUser, PaintDotNet.Tools.Move.MoveToolInterpolationMode.HighQualityCubic));
            this.GammaMode = AddSetting(new EnumSetting<ToolGammaMode>(GetSettingPath(nameof(GammaMode)), SettingScope.CurrentUser, ToolGammaMode.Linear));
            this.Brush = AddSection(new BrushSection(GetSettingPath(nameof(Brush))));
            this.Pen = AddSection(new PenSection(GetSettingPath(nameof(Pen))));
            this.Shapes = AddSection(new ShapesSection(GetSettingPath(nameof(Shapes))));
            this.Gradient = AddSection(new GradientSection(GetSettingPath(nameof(Gradient))));
        }

        /// <summary>
        /// The brush: width in pixels, hardness and stamp spacing (fractions of the width, 0 to
        /// 1), the fill (solid or hatched) and which brush (Type) the brush tools stamp.
        /// </summary>
        internal sealed class BrushSection
            : SettingsSection
        {
            public const float MinSize = 1.0f;
            public const float MaxSize = 2000.0f;

            public readonly FloatSetting Size;
            public readonly FloatSetting Hardness;
            public readonly FloatSetting Spacing;
            public readonly EnumSetting<BrushFillType> FillType;
            public readonly EnumSetting<HatchStyle> FillHatchStyle;
            public readonly BrushInfoSetting Type;

            public BrushSection(string path)
                : base(path)
            {
                this.Size = AddSetting(new FloatSetting(GetSettingPath(nameof(Size)), SettingScope.CurrentUser, 2.0f, MinSize, MaxSize));
                this.Hardness = AddSetting(new FloatSetting(GetSettingPath(nameof(Hardness)), SettingScope.CurrentUser, 0.75f, 0.0f, 1.0f));
                this.Spacing = AddSetting(new FloatSetting(GetSettingPath(nameof(Spacing)), SettingScope.CurrentUser, 0.15f, 0.01f, 1.0f));
                this.FillType = AddSetting(new EnumSetting<BrushFillType>(GetSettingPath(nameof(FillType)), SettingScope.CurrentUser, BrushFillType.Solid));
                this.FillHatchStyle = AddSetting(new EnumSetting<HatchStyle>(GetSettingPath(nameof(FillHatchStyle)), SettingScope.CurrentUser, HatchStyle.Horizontal));
                this.Type = AddSetting(new BrushInfoSetting(GetSettingPath(nameof(Type)), SettingScope.CurrentUser, PaintDotNet.Brushes.BuiltInBrush.GetBrushInfo(typeof(PaintDotNet.Brushes.Basic.SampledCircleBrush))));
            }
        }

        /// <summary>
        /// The outline's line caps and dash pattern.
        /// </summary>
        internal sealed class PenSection
            : SettingsSection
        {
            public readonly EnumSetting<LineCap2> StartCap;
            public readonly EnumSetting<LineCap2> EndCap;
            public readonly EnumSetting<DashStyle> DashStyle;

            public PenSection(string path)
                : base(path)
            {
                this.StartCap = AddSetting(new EnumSetting<LineCap2>(GetSettingPath(nameof(StartCap)), SettingScope.CurrentUser, LineCap2.Flat));
                this.EndCap = AddSetting(new EnumSetting<LineCap2>(GetSettingPath(nameof(EndCap)), SettingScope.CurrentUser, LineCap2.Flat));
                this.DashStyle = AddSetting(new EnumSetting<DashStyle>(GetSettingPath(nameof(DashStyle)), SettingScope.CurrentUser, System.Drawing.Drawing2D.DashStyle.Solid));
            }
        }

        /// <summary>
        /// The shapes: corner radius of rounded shapes (pixels), whether the outline, the interior
        /// or both are drawn, and the kind of curve the line tool draws.
        /// </summary>
        internal sealed class ShapesSection
            : SettingsSection
        {
            public readonly FloatSetting Radius;
            public readonly EnumSetting<ShapeDrawType> DrawType;
            public readonly EnumSetting<CurveType> CurveType;

            public ShapesSection(string path)
                : base(path)
            {
                this.Radius = AddSetting(new FloatSetting(GetSettingPath(nameof(Radius)), SettingScope.CurrentUser, 20.0f, 0.0f, 2000.0f));
                this.DrawType = AddSetting(new EnumSetting<ShapeDrawType>(GetSettingPath(nameof(DrawType)), SettingScope.CurrentUser, ShapeDrawType.Outline));
                this.CurveType = AddSetting(new EnumSetting<CurveType>(GetSettingPath(nameof(CurveType)), SettingScope.CurrentUser, PaintDotNet.Shapes.Lines.CurveType.Spline));
            }
        }

        /// <summary>
        /// The gradient's shape, its repetition and whether it paints the alpha channel only.
        /// </summary>
        internal sealed class GradientSection
            : SettingsSection
        {
            public readonly EnumSetting<GradientType> Type;
            public readonly EnumSetting<GradientRepeatType> RepeatType;
            public readonly BooleanSetting IsAlphaOnly;

            public GradientSection(string path)
                : base(path)
            {
                this.Type = AddSetting(new EnumSetting<GradientType>(GetSettingPath(nameof(Type)), SettingScope.CurrentUser, GradientType.Linear));
                this.RepeatType = AddSetting(new EnumSetting<GradientRepeatType>(GetSettingPath(nameof(RepeatType)), SettingScope.CurrentUser, GradientRepeatType.NoRepeat));
                this.IsAlphaOnly = AddSetting(new BooleanSetting(GetSettingPath(nameof(IsAlphaOnly)), SettingScope.CurrentUser, false));
            }
        }
    }
}
