/*
 * Gives canvas and checkerboard styling values from app settings and the current theme, all
 * through one shared instance. The Changed event listens to the two canvas border-color settings
 * only while it has at least one handler. It detaches from them when the last handler is removed.
 * A lock keeps the first-subscriber and last-subscriber checks consistent when handlers are added
 * or removed at the same time. A change to either setting raises Changed again. Checkerboard
 * members hand their work to CheckerboardUtil, first turning the tile size into a multiplier.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.VisualStyling;
using System;
using System.Threading;

namespace PaintDotNet.AppModel;

internal sealed class VisualStylingService
    : IVisualStylingService
{
    private EventHandler? changedHandler;
    private readonly Lock sync = new();

    internal VisualStylingService()
    {
    }

    event EventHandler ICanvasVisualStyling.Changed
    {
        add
        {
            using (sync.EnterScope())
            {
                // Only the first subscriber hooks the settings events, so they are attached once
                // however many handlers are added.
                if (this.changedHandler is null)
                {
                    AppSettings.Instance.Canvas.EnableCustomBorderColor.ValueChangedT += OnAppSettingsCanvasEnableCustomBorderColorChanged;
                    AppSettings.Instance.Canvas.CustomBorderColor.ValueChangedT += OnAppSettingsCanvasCustomBorderColorChanged;
                }

                this.changedHandler += value;
            }
        }

        remove
        {
            using (sync.EnterScope())
            {
                this.changedHandler -= value;
                // A null delegate after removal means no handlers remain, so the settings handlers
                // are detached to match the attach in add.
                if (this.changedHandler is null)
                {
                    AppSettings.Instance.Canvas.EnableCustomBorderColor.ValueChangedT -= OnAppSettingsCanvasEnableCustomBorderColorChanged;
                    AppSettings.Instance.Canvas.CustomBorderColor.ValueChangedT -= OnAppSettingsCanvasCustomBorderColorChanged;
                }
            }
        }
    }

    private void OnChanged()
    {
        this.changedHandler.Raise(this);
    }

    private void OnAppSettingsCanvasEnableCustomBorderColorChanged(object? sender, Settings.SettingValueChangedEventArgs<bool> e)
    {
        OnChanged();
    }

    private void OnAppSettingsCanvasCustomBorderColorChanged(object? sender, Settings.SettingValueChangedEventArgs<SrgbColor> e)
    {
        OnChanged();
    }

    ICanvasVisualStyling IVisualStylingService.Canvas => this;

    ICheckerboardVisualStyling IVisualStylingService.Checkerboard => this;

    internal static readonly IVisualStylingService Instance = new VisualStylingService();

    SrgbColor ICanvasVisualStyling.BackgroundColor
    {
        get
        {
            AppSettings settings = AppSettings.Instance;
            // When the custom border color is enabled, it overrides the theme color.
            if (settings.Canvas.EnableCustomBorderColor.Value)
            {
                return settings.Canvas.CustomBorderColor.Value;
            }
            else
            {
                // Otherwise the canvas fill color comes from the theme: Aero colors for the Aero
                // theme, Classic colors for any other. The color goes through ColorBgra32 and only
                // its Bgr part is kept.
                return
                    (SrgbColor)((ColorBgra32)(ThemeConfig.EffectiveTheme != PdnTheme.Aero
                    ? ClassicColors.CanvasBackFillColor
                    : AeroColors.CanvasBackFillColor)).Bgr;
            }
        }
    }

    SrgbColor ICheckerboardVisualStyling.Color1 => CheckerboardUtil.GetColors().Item1;

    SrgbColor ICheckerboardVisualStyling.Color2 => CheckerboardUtil.GetColors().Item2;

    SizeInt32 ICheckerboardVisualStyling.GetRepeatingBitmapSize(CheckerboardTileSize tileSize)
    {
        // The repeating bitmap is square, and its side length comes from the tile size's
        // multiplier.
        int length = CheckerboardUtil.GetBitmapLength(CheckerboardUtil.GetCheckerboardSizeMultiplier(tileSize));
        return new SizeInt32(length, length);
    }

    void ICheckerboardVisualStyling.Render(RegionPtr<ColorBgr32> region, Point2Int32 offset, CheckerboardTileSize tileSize)
    {
        int multiplier = CheckerboardUtil.GetCheckerboardSizeMultiplier(tileSize);
        CheckerboardUtil.Render(multiplier, region, offset);
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
