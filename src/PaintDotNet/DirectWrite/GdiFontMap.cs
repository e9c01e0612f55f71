/*
 * Lists the fonts that GDI reports, keeps TrueType and device fonts minus any hidden inactive
 * fonts, and builds each entry's properties through DirectWrite's GDI interop. When Windows
 * reports that installed fonts changed, or the inactive list changes, it clears the base class's
 * name list and raises CollectionChanged, so the next read enumerates fonts again.
 * EnumFontFamiliesExCallback collects face names into an EnumFontFamiliesContext reached through a
 * GCHandle.
 */
using Microsoft.Win32;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Drawing;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

internal sealed partial class GdiFontMap
    : FontMap,
      IGdiFontMap
{
    private InactiveFontsList? inactiveFontsList;
    private bool hideInactiveFonts;
    private EventHandler? installedFontsChangedHandler;

    public bool HideInactiveFonts
    {
        get
        {
            return this.hideInactiveFonts;
        }
    }

    internal GdiFontMap(IDirectWriteFactory dwFactory, bool hideInactiveFonts = true)
        : base(dwFactory)
    {
        Validate.IsNotNull(dwFactory);

        this.hideInactiveFonts = hideInactiveFonts;

        // If building the inactive list fails with a non-critical exception, the list is dropped
        // and every font is shown, because OnInitialize then excludes nothing.
        if (this.hideInactiveFonts)
        {
            try
            {
                this.inactiveFontsList = new();
                this.inactiveFontsList.CollectionChanged += OnInactiveFontsListChanged;
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                DisposableUtil.Free(ref this.inactiveFontsList);
            }
        }

        // SystemEvents keeps its handlers in a static event, so the handler reaches this map only
        // through a weak reference and does not keep it alive; it removes itself once the map is
        // collected or disposed.
        var weakThis = new WeakReference<GdiFontMap>(this);

        // Declared before it is assigned so the lambda can refer to itself when unsubscribing.
        EventHandler? installedFontsChangedHandler = null;
        installedFontsChangedHandler = (object? sender, EventArgs e) =>
        {
            var _this = weakThis.TryGetTarget();

            if (_this is null)
            {
                SystemEvents.InstalledFontsChanged -= installedFontsChangedHandler;
            }
            else
            {
                // A null or disposed reference is handled like a collected map: the handler
                // unsubscribes.
                using var thisRef = _this.TryCreateRef<IObjectRef>();

                if (thisRef is not null && !thisRef.IsDisposed)
                {
                    _this.NotifyInstalledFontsChanged();
                }
                else
                {
                    SystemEvents.InstalledFontsChanged -= installedFontsChangedHandler;
                }
            }
        };

        this.installedFontsChangedHandler = installedFontsChangedHandler;
        SystemEvents.InstalledFontsChanged += installedFontsChangedHandler;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref inactiveFontsList, disposing);

        if (disposing)
        {
            // The field is cleared before the handler is removed, so a second Dispose finds null
            // and does nothing.
            var installedFontsChangedHandler = this.installedFontsChangedHandler;
            this.installedFontsChangedHandler = null;

            if (installedFontsChangedHandler is not null)
            {
                SystemEvents.InstalledFontsChanged -= installedFontsChangedHandler;
            }
        }

        base.Dispose(disposing);
    }

    protected override FontProperties CreateFontProperties(string name)
    {
        try
        {
            // The family name DirectWrite reports becomes FontFamilyName, or the requested name
            // when that is blank; the display name is always the requested one.
            using var font = this.DirectWriteFactory.GdiInterop.CreateFontFromGdiFontFaceName(name);
            var fontFamily = font.FontFamily;
            var actualName = fontFamily.GetFamilyName();

            return new(
                name,
                string.IsNullOrWhiteSpace(actualName) ? name : actualName,
                font.Weight,
                font.Stretch,
                font.Style,
                TextDecorations.None);
        }
        catch (Exception ex)
        when (ex is NoFontException or FileNotFoundException)
        {
            // Some fonts fail to load through GDI interop, so fall back to looking them up
            // in the system font collection.

            using var fontCollection = this.DirectWriteFactory.GetSystemFontCollection(true);
            // Only a family known to the system collection rescues the lookup; otherwise the
            // original NoFontException or FileNotFoundException is rethrown.
            var familyIndex = fontCollection.IndexOfFamilyName(name);

            if (familyIndex == -1)
            {
                throw;
            }

            using var fontFamily = fontCollection.GetFontFamily(familyIndex);

            // This path has no face-level details, so weight, stretch and style are reported as
            // Normal.
            return new(
                name,
                name,
                FontWeight.Normal,
                FontStretch.Normal,
                FontStyle.Normal,
                TextDecorations.None);
        }
    }

    private void OnInactiveFontsListChanged(object? sender, EventArgs e)
    {
        using var scope = Systrace.BeginEvent();
        NotifyInstalledFontsChanged();
    }

    private void NotifyInstalledFontsChanged()
    {
        if (this.IsDisposed)
        {
            return;
        }

        // The list is cleared first, so CollectionChanged handlers that read the map trigger a
        // fresh enumeration.
        UninitializeFontNameList();
        OnCollectionChanged();
    }

    protected override void OnInitialize()
    {
        // Other GDI font types never appear in the map.
        var fontNames = GetGdiFontNames()
            .Where(a => a.fontType == GdiFontType.TrueType || a.fontType == GdiFontType.Device)
            .Select(a => a.fontName);

        var inactiveFonts = this.inactiveFontsList ?? Enumerable.Empty<string>();

        // Names on the inactive list are dropped.
        var newFontNames = fontNames.Except(inactiveFonts);

        SetFontNames(newFontNames);
    }

    // A one-tiime creation of a context which contains
    // a list of all the fonts found by EnumFontFamiliesEx.
    private sealed class EnumFontFamiliesContext
    {
        public ExceptionDispatchInfo? Error { get; set; }

        public HashSet<(StringOrdinal fontName, GdiFontType fontType)> FontInfoList { get; } = new();
    }

    [UnmanagedCallersOnly]
    internal static unsafe int EnumFontFamiliesExCallback(LOGFONTW* lpelfe, TEXTMETRICW* lpntme, UInt32 FontType, LPARAM lParam)
    {
        // lParam holds a GCHandle to the EnumFontFamiliesContext, which is how this static
        // callback gets its state.
        var context = (EnumFontFamiliesContext)GCHandle.FromIntPtr(lParam).Target!;
        var log = (ENUMLOGFONTEXW*)lpelfe;
        var metric = (NEWTEXTMETRICEXW*)lpntme;

        try
        {
            // lfFaceName is a fixed buffer of LF_FACESIZE characters; the name ends at the first
            // null character, or fills the buffer if there is none.
            var lfFaceName = MemoryMarshal.CreateReadOnlySpan(
                ref log->elfLogFont.lfFaceName[0],
                (int)(uint)LF_FACESIZE);

            var terminator = lfFaceName.IndexOf('\0');

            if (terminator >= 0)
            {
                lfFaceName = lfFaceName[..terminator];
            }

            var fontName = new string(lfFaceName);
            var fontType = (GdiFontType)FontType;

            // Empty names are skipped, as are names starting with '@', which GDI uses for
            // vertical-writing variants.
            if (fontName.Length > 0 && fontName[0] != '@')
            {
                context.FontInfoList.Add((fontName, fontType));
            }

            return TRUE;
        }
        catch (Exception ex)
        {
            // An exception must not escape an UnmanagedCallersOnly method, so it is stored in the
            // context and enumeration is stopped.
            context.Error = ExceptionDispatchInfo.Capture(ex);
            return FALSE; // tell Windows there's an error, so it'll stop enumerating
        }
    }
}
