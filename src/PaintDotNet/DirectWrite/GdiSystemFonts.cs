/*
 * Resolves five Windows UI fonts (caption, small caption, menu, status and message) into
 * SizedFontProperties, each computed on first read. Refresh installs the lazy values. Each one
 * reads the current non-client metrics, maps the chosen LOGFONTW through DirectWrite's GDI
 * interop, and falls back to GDI+'s SystemFonts if that fails. Dispose drops the lazy values and
 * frees the factory.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Drawing;
using PaintDotNet.Interop;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading;
using TerraFX.Interop.Windows;
using PaintDotNet.Windows;

namespace PaintDotNet.DirectWrite;

internal sealed partial class GdiSystemFonts
    : RefTrackedObject, ISystemFontsInternal
{
    private IDirectWriteFactory dwFactory;
    /// <summary>
    /// These stay null until Refresh runs and again after Dispose; reading a property then throws
    /// NullReferenceException.
    /// </summary>
    private Lazy<SizedFontProperties>? lazyCaption;
    private Lazy<SizedFontProperties>? lazySmallCaption;
    private Lazy<SizedFontProperties>? lazyMenu;
    private Lazy<SizedFontProperties>? lazyStatus;
    private Lazy<SizedFontProperties>? lazyMessage;

    /// <summary>
    /// Uses the shared DirectWriteFactory.Instance.
    /// </summary>
    internal GdiSystemFonts()
        : this(DirectWriteFactory.Instance)
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.lazyCaption = null;
            this.lazySmallCaption = null;
            this.lazyMenu = null;
            this.lazyStatus = null;
            this.lazyMessage = null;
        }

        DisposableUtil.Free(ref dwFactory, disposing);

        base.Dispose(disposing);
    }

    public SizedFontProperties Caption
    {
        get
        {
            return this.lazyCaption!.Value;
        }
    }

    public SizedFontProperties SmallCaption
    {
        get
        {
            return this.lazySmallCaption!.Value;
        }
    }

    public SizedFontProperties Menu
    {
        get
        {
            return this.lazyMenu!.Value;
        }
    }

    public SizedFontProperties Status
    {
        get
        {
            return this.lazyStatus!.Value;
        }
    }

    public SizedFontProperties Message
    {
        get
        {
            return this.lazyMessage!.Value;
        }
    }

    public void Refresh()
    {
        // PublicationOnly lets concurrent first readers each compute a value while one result is
        // kept, and it does not cache exceptions, so a failed lookup is retried on the next read.
        // Calling Refresh again discards computed values, so changed system settings are picked
        // up.
        this.lazyCaption = new(() => GetSystemFontProperties(GdiSystemFont.Caption), LazyThreadSafetyMode.PublicationOnly);
        this.lazySmallCaption = new(() => GetSystemFontProperties(GdiSystemFont.SmallCaption), LazyThreadSafetyMode.PublicationOnly);
        this.lazyMenu = new(() => GetSystemFontProperties(GdiSystemFont.Menu), LazyThreadSafetyMode.PublicationOnly);
        this.lazyStatus = new(() => GetSystemFontProperties(GdiSystemFont.Status), LazyThreadSafetyMode.PublicationOnly);
        this.lazyMessage = new(() => GetSystemFontProperties(GdiSystemFont.Message), LazyThreadSafetyMode.PublicationOnly);
    }

    private SizedFontProperties GetSystemFontProperties(GdiSystemFont gdiSystemFont)
    {
        try
        {
            return GetSystemFontPropertiesViaGdi(gdiSystemFont);
        }
        catch (Exception ex)
        {
            // The GDI+ fallback does not swallow critical exceptions.
            if (ex.IsCriticalException())
            {
                throw;
            }

            try
            {
                return GetSystemFontPropertiesViaGdiPlus(gdiSystemFont);
            }
            catch (Exception ex2)
            {
                // When both paths fail, both exceptions are reported together.
                throw new AggregateException(ex, ex2);
            }
        }
    }

    private SizedFontProperties GetSystemFontPropertiesViaGdi(GdiSystemFont gdiSystemFont)
    {
        var gdiFontParameters = GetGdiSystemFont(gdiSystemFont);
        var dgiInterop = this.dwFactory.GdiInterop;
        // Names are tried in order until one succeeds; only a failure on the last entry escapes,
        // so after the loop dwFont is set.
        ReadOnlySpan<string> fontFaceNames =
        [
            gdiFontParameters.FaceName,

            // In cases where DWrite can't find a matching font, we need to supply a fallback font
            // name.
            // Both of these are available on all supported versions of Windows.
            "Segoe UI",
            "Arial",

            gdiFontParameters.FaceName,
        ];

        IFont? dwFont = null;

        for (int i = 0; i < fontFaceNames.Length; ++i)
        {
            try
            {
                dwFont = dgiInterop.CreateFontFromGdiFontFaceName(fontFaceNames[i]);
            }
            catch (Exception)
            {
                if (i == fontFaceNames.Length - 1)
                {
                    throw;
                }

                continue;
            }

            break;
        }

        var fontFamily = dwFont!.FontFamily;
        var weight = dwFont.Weight;

        // GDI's bold flag wins over a lighter DirectWrite match: any face no heavier than
        // SemiBold, such as Normal, becomes Bold, while a heavier face keeps its weight.
        if (gdiFontParameters.IsBold && weight <= FontWeight.SemiBold)
        {
            weight = FontWeight.Bold;
        }

        var stretch = dwFont.Stretch;
        var style = dwFont.Style;

        // Only a Normal style is changed, so an Oblique face stays Oblique.
        if (gdiFontParameters.IsItalic && style == FontStyle.Normal)
        {
            style = FontStyle.Italic;
        }

        var decorations = TextDecorations.None.WithUnderline(gdiFontParameters.IsUnderline)
                                               .WithStrikethrough(gdiFontParameters.IsStrikethrough);

        // The display name is the GDI face name even when a fallback such as Arial supplied the
        // family.
        var fp = new FontProperties(
            gdiFontParameters.FaceName,
            fontFamily.GetFamilyName(),
            weight,
            stretch,
            style,
            decorations);

        // The properties were already copied out, so the DirectWrite font can be released before
        // returning.
        DisposableUtil.Free(ref dwFont);
        return fp.WithSize(gdiFontParameters.Size);
    }

    private SizedFontProperties GetSystemFontPropertiesViaGdiPlus(GdiSystemFont gdiSystemFont)
    {
        // An unknown enum value throws here, inside the fallback, so it surfaces within the
        // AggregateException.
        var selectedFont = gdiSystemFont switch
        {
            GdiSystemFont.Caption => SystemFonts.CaptionFont,
            GdiSystemFont.Menu => SystemFonts.MenuFont,
            GdiSystemFont.Message => SystemFonts.MessageBoxFont,
            GdiSystemFont.SmallCaption => SystemFonts.SmallCaptionFont,
            GdiSystemFont.Status => SystemFonts.StatusFont,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(gdiSystemFont),
        };

        // Sometimes a system font doesn't exist, so we'll try the selected font and then
        // SystemFonts.DefaultFont.

        return (selectedFont ?? SystemFonts.DefaultFont).ConvertToSizedFontProperties();
    }

    private static unsafe GdiFontParameters LogFontToGdiFontParameters(ref LOGFONTW logFont)
    {
        // Pins the LOGFONTW so its address stays fixed while the pointer overload reads it.
        fixed (LOGFONTW* logFontPtr = &logFont)
        {
            return LogFontToGdiFontParameters(logFontPtr);
        }
    }

    private static GdiFontParameters GetGdiSystemFont(GdiSystemFont systemFont)
    {
        NONCLIENTMETRICSW metrics = default;
        // Metrics are read fresh on each call, so a lazy value reflects the settings at the moment
        // it is first read.
        WindowsUtil.GetNonClientMetrics(out metrics);

        var logFont = systemFont switch
        {
            GdiSystemFont.Caption => metrics.lfCaptionFont,
            GdiSystemFont.Menu => metrics.lfMenuFont,
            GdiSystemFont.Message => metrics.lfMessageFont,
            GdiSystemFont.SmallCaption => metrics.lfSmCaptionFont,
            GdiSystemFont.Status => metrics.lfStatusFont,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(systemFont),
        };

        return LogFontToGdiFontParameters(ref logFont);
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
