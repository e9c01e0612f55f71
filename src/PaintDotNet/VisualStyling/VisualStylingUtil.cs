/*
 * Reads and sets Windows theming state for the app's windows. The visual style category is
 * computed on demand from the current theme file name, cached under a lock and cleared on every
 * system user-preference change. Registry reads supply the light-theme preference, the DWM accent
 * colorization and the tablet-mode flag, with a default when a key or value is absent. DWM and
 * uxtheme calls apply dark mode, backdrop type and corner rounding to a window handle, each gated
 * on an OS version check. The glass backdrop color is chosen from the colorization info, the
 * window's dark-mode state and whether it is active.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Runtime;

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using TerraFX.Interop.Windows;

using Microsoft.Win32;
using ComponentModelWin32Exception = System.ComponentModel.Win32Exception;

namespace PaintDotNet.VisualStyling
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal static class VisualStylingUtil
    {
        /// <summary>
        /// Guards cachedVisualStyleCategory for both the lazy fill in the getter and the reset from
        /// the preference handler.
        /// </summary>
        private static readonly Lock sync;
        /// <summary>
        /// Null means not yet computed, or cleared by a preference change since the last read.
        /// </summary>
        private static VisualStyleCategory? cachedVisualStyleCategory;

        static VisualStylingUtil()
        {
            // The lock is created before subscribing, so the handler never runs against a null
            // lock.
            sync = new Lock();

            SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
        }

        private static void OnUserPreferenceChanged(object sender, EventArgs e)
        {
            InvalidateCachedVisualStyleCategory();
        }

        private static void InvalidateCachedVisualStyleCategory()
        {
            using (sync.EnterScope())
            {
                cachedVisualStyleCategory = null;
            }
        }

        /// <summary>
        /// Determines what "category" of Visual Style is currently being used.
        /// For example, if using the new Windows Vista style, it would be the
        /// "Aero Category".
        /// </summary>
        public static VisualStyleCategory VisualStyleCategory
        {
            get
            {
                using (sync.EnterScope())
                {
                    // Computing inside the lock means concurrent readers after a reset trigger
                    // only one DetermineVisualStyleCategory call.
                    if (!cachedVisualStyleCategory.HasValue)
                    {
                        cachedVisualStyleCategory = DetermineVisualStyleCategory();
                    }
                    return (VisualStyleCategory)cachedVisualStyleCategory;
                }
            }
        }

        /// <summary>
        /// Maps any non-critical failure, such as the theme-name call throwing, to Other, so the
        /// category getter itself does not throw for those.
        /// </summary>
        private static VisualStyleCategory DetermineVisualStyleCategory()
        {
            try
            {
                return DetermineVisualStyleCategoryImpl();
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }

                return VisualStyleCategory.Other;
            }
        }

        /// <summary>
        /// Classic is returned when visual styles are unsupported or turned off. Aero requires the
        /// theme file name to equal aero.msstyles, ignoring case; any other theme file yields
        /// Other.
        /// </summary>
        private static VisualStyleCategory DetermineVisualStyleCategoryImpl()
        {
            if (!VisualStyleInformation.IsSupportedByOS)
            {
                return VisualStyleCategory.Classic;
            }

            if (!VisualStyleInformation.IsEnabledByUser)
            {
                return VisualStyleCategory.Classic;
            }

            string themeFileName = ThemeFileName;

            if (string.Equals("aero.msstyles", themeFileName, StringComparison.OrdinalIgnoreCase))
            {
                return VisualStyleCategory.Aero;
            }

            return VisualStyleCategory.Other;
        }

        public static unsafe string ThemeFileName
        {
            get
            {
                // A 512-character stack buffer receives the full theme path. Null and zero are
                // passed for the color and size name buffers, which are not requested.
                char *fullPathVisualStyleUtf16 = stackalloc char[512];
                Windows.GetCurrentThemeName(
                    fullPathVisualStyleUtf16,
                    512,
                    null,
                    0,
                    null,
                    0).ThrowOnError("GetCurrentThemeName");
                // The length is found within the 512-character bound. Only the file-name part of
                // the path is copied into the returned string.
                int len = WindowsUtil.GetStringLength(fullPathVisualStyleUtf16, 512);
                return new string(Path.GetFileName(new ReadOnlySpan<char>(fullPathVisualStyleUtf16, len)));
            }
        }

        /// <summary>
        /// Reads the registry on every access; nothing is cached.
        /// </summary>
        public static bool AppsUseLightTheme => GetAppsUseLightTheme();

        /// <summary>
        /// Only a DWORD value of 0 gives false. A missing key, a missing or non-integer value, any
        /// nonzero value or a SecurityException gives true. Other exceptions are not caught.
        /// </summary>
        private static bool GetAppsUseLightTheme()
        {
            try
            {
                using (RegistryKey? key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Themes\\Personalize"))
                {
                    if (key is null)
                    {
                        return true;
                    }

                    if (key.GetValue("AppsUseLightTheme", null) is int appsUseLightTheme &&
                        appsUseLightTheme == 0)
                    {
                        return false;
                    }
                }
            }
            catch (SecurityException)
            {
                // Fallback to the default
            }

            return true;
        }

        /// <summary>
        /// Checking IsHandleCreated first avoids reading form.Handle, which would create the window
        /// handle. Callers should rely on enabled only when the method returns true.
        /// </summary>
        public static unsafe bool TryGetUseImmersiveDarkMode(Form form, out bool enabled)
        {
            Validate.IsNotNull(form);

            if (!form.IsHandleCreated)
            {
                enabled = false;
                return false;
            }

            if (!OSInfo.IsWin10v20H1OrLater)
            {
                enabled = false;
                return false;
            }

            BOOL tmp;
            // The attribute is read straight into a native BOOL. The HRESULT decides the return
            // value but not whether enabled is assigned.
            var hr = Windows.DwmGetWindowAttribute(
                (HWND)form.Handle,
                (uint)DWMWINDOWATTRIBUTE.DWMWA_USE_IMMERSIVE_DARK_MODE,
                &tmp,
                (uint)sizeof(BOOL));
            enabled = tmp;
            // Keeps the form reachable until after the native call, so its handle cannot be
            // released mid-call.
            GC.KeepAlive(form);
            return hr.SUCCEEDED;
        }

        /// <summary>
        /// Returns false without calling DWM when the handle does not exist yet or the OS is older
        /// than Windows 11 22H2. Otherwise the return value reflects the HRESULT.
        /// </summary>
        public static unsafe bool TrySetSystemBackdropType(Form form, SystemBackdropType type)
        {
            Validate.IsNotNull(form);

            if (!form.IsHandleCreated)
            {
                return false;
            }

            if (!OSInfo.IsWin11v22H2OrLater)
            {
                return false;
            }

            var hr = Windows.DwmSetWindowAttribute(
                (HWND)form.Handle,
                (uint)DWMWINDOWATTRIBUTE.DWMWA_SYSTEMBACKDROP_TYPE,
                &type,
                sizeof(SystemBackdropType));
            GC.KeepAlive(form);
            return hr.SUCCEEDED;
        }

        public static unsafe bool TrySetUseImmersiveDarkMode(Form form, bool enable)
        {
            Validate.IsNotNull(form);

            if (!form.IsHandleCreated)
            {
                return false;
            }

            if (!OSInfo.IsWin10v20H1OrLater)
            {
                return false;
            }

            // The bool is widened to a 4-byte value to match the size passed as sizeof(BOOL).
            uint tmp = (uint)(BOOL)enable;

            var hr = Windows.DwmSetWindowAttribute(
                (HWND)form.Handle,
                (uint)DWMWINDOWATTRIBUTE.DWMWA_USE_IMMERSIVE_DARK_MODE,
                &tmp,
                (uint)sizeof(BOOL));
            GC.KeepAlive(form);
            return hr.SUCCEEDED;
        }

        // See: http://msdn.microsoft.com/en-us/library/windows/desktop/bb773244.aspx#appearance_settings
        public static WindowColorizationInfo? GetWindowColorizationInfo()
        {
            return TryGetWindowColorizationInfoFromRegistry();
        }

        /// <summary>
        /// A null info is treated like ColorPrevalence being off. With prevalence on, the accent is
        /// used unless the window is inactive in dark mode. Otherwise dark mode gives black when
        /// active or the gray constant when inactive, and light mode gives white. Example:
        /// prevalence on, inactive, dark mode falls through to the gray.
        /// </summary>
        public static ColorBgra32 GetGlassBackdropColor(WindowColorizationInfo? colorizationInfo, bool useImmersiveDarkMode, bool isActive)
        {
            if (colorizationInfo is { } nonNullInfo)
            {
                if (nonNullInfo.ColorPrevalence)
                {
                    // Note: If ColorPrevalence is enabled but the window is inactive and we are using the immersive
                    // dark mode, we want to fallback to the gray color instead
                    if (isActive || !useImmersiveDarkMode)
                    {
                        ColorBgra32 result = isActive ? nonNullInfo.AccentColor : nonNullInfo.AccentColorInactive;
                        // Alpha is forced to 255, so the backdrop is always opaque.
                        result.A = 255;
                        return result;
                    }
                }
            }

            if (useImmersiveDarkMode)
            {
                if (!isActive)
                {
                    return ColorBgra32.FromUInt32(0xff2b2b2b);
                }
                else
                {
                    return SrgbColors.Black;
                }
            }
            else
            {
                return SrgbColors.White;
            }
        }

        public static ColorBgra32 GetGlassBackdropColor(PdnBaseForm form)
        {
            // Dark mode counts only when the query succeeds and also reports it enabled; a window
            // without a handle is treated as light.
            bool useImmersiveDarkMode = TryGetUseImmersiveDarkMode(form, out bool b) && b;
            return GetGlassBackdropColor(GetWindowColorizationInfo(), useImmersiveDarkMode, form.IsNonClientActive);
        }

        /// <summary>
        /// Returns null when the DWM key is missing, when AccentColor or ColorPrevalence is absent
        /// or not an integer (the as int? casts yield null), or on a SecurityException.
        /// AccentColorInactive is optional.
        /// </summary>
        private static WindowColorizationInfo? TryGetWindowColorizationInfoFromRegistry()
        {
            try
            {
                using (RegistryKey? key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\DWM"))
                {
                    if (key is null)
                    {
                        return null;
                    }

                    int? accentColor = key.GetValue("AccentColor", null) as int?;
                    int? accentColorInactive = key.GetValue("AccentColorInactive", null) as int?;
                    int? colorPrevalence = key.GetValue("ColorPrevalence", null) as int?;

                    if (accentColor is null || colorPrevalence is null)
                    {
                        return null;
                    }

                    // Convert the accent color into BGRA (it comes as ABGR)
                    ColorBgra32 accentColorBgra = ColorBgra32.FromUInt32((uint)accentColor);
                    // Swapping R and B reorders the ABGR value into BGRA, and alpha is forced to
                    // 255.
                    ColorBgra32 preConvAccentColor = ColorBgra32.FromBgra(accentColorBgra.R, accentColorBgra.G, accentColorBgra.B, 255);
                    ColorBgra32 preConvAccentColorInactive;

                    // Convert the accent color inactive into BGRA (it comes as ABGR)
                    if (accentColorInactive is not null && !IsImmersiveTabletModeEnabled)
                    {
                        // The inactive value is read through the RGBA type, and its alpha is
                        // forced opaque before the conversion to BGRA.
                        ColorRgba32 accentColorInactiveRgba = ColorRgba32.FromUInt32((uint)accentColorInactive);
                        accentColorInactiveRgba.A = 255;
                        preConvAccentColorInactive = accentColorInactiveRgba;
                    }
                    else
                    {
                        // White is used when no inactive accent is stored, or when tablet mode is
                        // on.
                        preConvAccentColorInactive = SrgbColors.White;
                    }

                    // The weighted sum ranges from 0 to 2040. Pure blue gives 255, which is at
                    // most 1024, so the title text is white. White gives 2040, so the text is
                    // black.
                    ColorBgra32 windowTitleText = 5 * preConvAccentColor.G + 2 * preConvAccentColor.R + preConvAccentColor.B <= 1024
                        ? SrgbColors.White
                        : SrgbColors.Black;

                    // The faded title text is a fixed gray, independent of the accent.
                    ColorBgra32 windowTitleFadedText = new ColorGray8(0x99);

                    // ColorPrevalence counts as on only when the stored value is exactly 1.
                    return new WindowColorizationInfo(
                        colorPrevalence == 1,
                        (SrgbColorA)preConvAccentColor,
                        (SrgbColorA)preConvAccentColorInactive,
                        (SrgbColorA)windowTitleText,
                        (SrgbColorA)windowTitleFadedText);
                }
            }
            catch (SecurityException)
            {
                return null;
            }
        }

        private static bool IsImmersiveTabletModeEnabled => GetIsImmersiveTabletModeEnabled();

        /// <summary>
        /// True only for a TabletMode DWORD equal to 1. A missing key, a missing or other value, or
        /// a SecurityException gives false.
        /// </summary>
        private static bool GetIsImmersiveTabletModeEnabled()
        {
            try
            {
                using (RegistryKey? key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ImmersiveShell"))
                {
                    if (key is null)
                    {
                        return false;
                    }

                    if (key.GetValue("TabletMode", null) is int tabletMode &&
                        tabletMode == 1)
                    {
                        return true;
                    }
                }
            }
            catch (SecurityException)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Does nothing on OS versions before Windows 10 1809. Enabling applies the
        /// DarkMode_Explorer theme name, disabling passes null to reset it, and the result of
        /// SetWindowTheme is ignored.
        /// </summary>
        public static unsafe void EnableUxThemeDarkMode(nint hwnd, bool enable)
        {
            if (!OSInfo.IsWin10v1809OrLater)
            {
                return;
            }

            if (enable)
            {
                fixed (char* pwszIDList = "DarkMode_Explorer")
                {
                    Windows.SetWindowTheme((HWND)hwnd, pwszIDList, null);
                }
            }
            else
            {
                Windows.SetWindowTheme((HWND)hwnd, null, null);
            }
        }

        public static void SetWindowCornersToRoundSmall(nint hwnd)
        {
            SetWindowCornerPreference(hwnd, DWM_WINDOW_CORNER_PREFERENCE.DWMWCP_ROUNDSMALL);
        }

        /// <summary>
        /// Only runs on Windows 11 or later. The size 4 is the byte size of the enum value passed,
        /// and the HRESULT is ignored, so a failure leaves the default corners without notice.
        /// </summary>
        private static unsafe void SetWindowCornerPreference(nint hwnd, DWM_WINDOW_CORNER_PREFERENCE cornerPreference)
        {
            if (!OSInfo.IsWin11OrLater)
            {
                return;
            }

            Windows.DwmSetWindowAttribute(
                (HWND)hwnd,
                (uint)DWMWINDOWATTRIBUTE.DWMWA_WINDOW_CORNER_PREFERENCE,
                &cornerPreference,
                4);
        }
    }
}
