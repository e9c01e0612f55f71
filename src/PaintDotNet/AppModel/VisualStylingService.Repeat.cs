/*
 * Single shared visual styling source that answers canvas and checkerboard styling queries from
 * app settings, the current theme and checkerboard helpers. The canvas Changed event subscribes to
 * the two border-color settings only while at least one handler is attached and drops them when
 * the last one leaves, all under one lock. A change to either setting raises Changed with no
 * details, so listeners re-read BackgroundColor.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.VisualStyling;
using System;
using System.Threading;

namespace PaintDotNet.AppModel;

internal sealed class VisualStylingService
    : IVisualStylingService,
    ICanvasVisualStyling,
    ICheckerboardVisualStyling
{
    internal static readonly IVisualStylingService Instance = new VisualStylingService();

    internal VisualStylingService()
    {
    }

    /// <summary>
    /// Guards changedHandler together with the setting subscriptions, so the first-handler and
    /// last-handler checks cannot interleave.
    /// </summary>
    private readonly Lock sync = new();
    private EventHandler? changedHandler;

    event EventHandler ICanvasVisualStyling.Changed
    {
        add
        {
            using (this.sync.EnterScope())
            {
                // Subscribing only for the first handler keeps the settings from holding this
                // service's methods while nobody listens.
                if (this.changedHandler is null)
                {
                    AppSettings.Instance.Canvas.EnableCustomBorderColor.ValueChangedT +=
                        this.OnAppSettingsCanvasEnableCustomBorderColorChanged;

                    AppSettings.Instance.Canvas.CustomBorderColor.ValueChangedT +=
                        this.OnAppSettingsCanvasCustomBorderColorChanged;
                }

                this.changedHandler += value;
            }
        }

        remove
        {
            using (this.sync.EnterScope())
            {
                this.changedHandler -= value;

                // Removal yields null once the last handler is gone, and only then are the
                // settings unhooked; removing a handler never added leaves the list unchanged.
                if (this.changedHandler is null)
                {
                    AppSettings.Instance.Canvas.EnableCustomBorderColor.ValueChangedT -=
                        this.OnAppSettingsCanvasEnableCustomBorderColorChanged;

                    AppSettings.Instance.Canvas.CustomBorderColor.ValueChangedT -=
                        this.OnAppSettingsCanvasCustomBorderColorChanged;
                }
            }
        }
    }

    private void OnChanged()
    {
        this.changedHandler.Raise(this);
    }

    private void OnAppSettingsCanvasEnableCustomBorderColorChanged(
        object? sender,
        SettingValueChangedEventArgs<bool> e)
    {
        this.OnChanged();
    }

    private void OnAppSettingsCanvasCustomBorderColorChanged(
        object? sender,
        SettingValueChangedEventArgs<SrgbColor> e)
    {
        this.OnChanged();
    }

    ICanvasVisualStyling IVisualStylingService.Canvas => this;

    ICheckerboardVisualStyling IVisualStylingService.Checkerboard => this;

    SrgbColor ICanvasVisualStyling.BackgroundColor
    {
        get
        {
            // An enabled custom border color overrides the theme; otherwise Aero uses its own
            // fill, and every other theme uses the classic fill, keeping only the Bgr part.
            if (AppSettings.Instance.Canvas.EnableCustomBorderColor.Value)
            {
                return AppSettings.Instance.Canvas.CustomBorderColor.Value;
            }

            if (ThemeConfig.EffectiveTheme == PdnTheme.Aero)
            {
                return ((ColorBgra32)AeroColors.CanvasBackFillColor).Bgr;
            }
            else
            {
                return ((ColorBgra32)ClassicColors.CanvasBackFillColor).Bgr;
            }
        }
    }

    SrgbColor ICheckerboardVisualStyling.Color1 => CheckerboardUtil.GetColors().Color1;

    SrgbColor ICheckerboardVisualStyling.Color2 => CheckerboardUtil.GetColors().Color2;

    SizeInt32 ICheckerboardVisualStyling.GetRepeatingBitmapSize(CheckerboardTileSize tileSize)
    {
        // The tile is square, so one length derived from the size multiplier serves as both width
        // and height.
        int length = CheckerboardUtil.GetBitmapLength(CheckerboardUtil.GetCheckerboardSizeMultiplier(tileSize));
        return new(length, length);
    }

    void ICheckerboardVisualStyling.Render(
        RegionPtr<ColorBgr32> region,
        Point2Int32 offset,
        CheckerboardTileSize tileSize)
    {
        CheckerboardUtil.Render(CheckerboardUtil.GetCheckerboardSizeMultiplier(tileSize), region, offset);
    }
}
