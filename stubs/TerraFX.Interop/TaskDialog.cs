// Stand-in for the TerraFX.Interop.Windows package, written by hand: the task dialog names of
// commctrl.h (TaskDialogIndirect, TASKDIALOGCONFIG, TASKDIALOG_BUTTON, TASKDIALOG_FLAGS and the
// TD_*_ICON resource ids) that the generator (gen/gen.py) does not emit. TASKDIALOGCONFIG is
// declared inside pshpack1.h, hence Pack = 1. Values and layouts from the Windows SDK headers.
#pragma warning disable CS1591

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

/// <summary>
/// In commctrl.h, TASKDIALOG_FLAGS is a typedef of int, and these values belong to a separate enum
/// named _TASKDIALOG_FLAGS. This stub makes TASKDIALOG_FLAGS the flags enum itself. It has the same
/// int size, so the dwFlags field of TASKDIALOGCONFIG keeps the header's layout.
/// </summary>
[Flags]
public enum TASKDIALOG_FLAGS
{
    TDF_ENABLE_HYPERLINKS = 0x0001,
    TDF_USE_HICON_MAIN = 0x0002,
    TDF_USE_HICON_FOOTER = 0x0004,
    TDF_ALLOW_DIALOG_CANCELLATION = 0x0008,
    TDF_USE_COMMAND_LINKS = 0x0010,
    TDF_USE_COMMAND_LINKS_NO_ICON = 0x0020,
    TDF_EXPAND_FOOTER_AREA = 0x0040,
    TDF_EXPANDED_BY_DEFAULT = 0x0080,
    TDF_VERIFICATION_FLAG_CHECKED = 0x0100,
    TDF_SHOW_PROGRESS_BAR = 0x0200,
    TDF_SHOW_MARQUEE_PROGRESS_BAR = 0x0400,
    TDF_CALLBACK_TIMER = 0x0800,
    TDF_POSITION_RELATIVE_TO_WINDOW = 0x1000,
    TDF_RTL_LAYOUT = 0x2000,
    TDF_NO_DEFAULT_RADIO_BUTTON = 0x4000,
    TDF_CAN_BE_MINIMIZED = 0x8000,
    TDF_NO_SET_FOREGROUND = 0x00010000,
    TDF_SIZE_TO_CONTENT = 0x01000000,
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe partial struct TASKDIALOG_BUTTON
{
    public int nButtonID;

    public char* pszButtonText;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe partial struct TASKDIALOGCONFIG
{
    public uint cbSize;

    public HWND hwndParent;

    public HINSTANCE hInstance;

    public TASKDIALOG_FLAGS dwFlags;

    public TASKDIALOG_COMMON_BUTTON_FLAGS dwCommonButtons;

    public char* pszWindowTitle;

    public _Anonymous1_e__Union Anonymous1;

    public char* pszMainInstruction;

    public char* pszContent;

    public uint cButtons;

    public TASKDIALOG_BUTTON* pButtons;

    public int nDefaultButton;

    public uint cRadioButtons;

    public TASKDIALOG_BUTTON* pRadioButtons;

    public int nDefaultRadioButton;

    public char* pszVerificationText;

    public char* pszExpandedInformation;

    public char* pszExpandedControlText;

    public char* pszCollapsedControlText;

    public _Anonymous2_e__Union Anonymous2;

    public char* pszFooter;

    public delegate* unmanaged<HWND, uint, WPARAM, LPARAM, nint, HRESULT> pfCallback;

    public nint lpCallbackData;

    public uint cxWidth;

    [UnscopedRef]
    public ref HICON hMainIcon
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return ref Anonymous1.hMainIcon;
        }
    }

    [UnscopedRef]
    public ref char* pszMainIcon
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return ref Anonymous1.pszMainIcon;
        }
    }

    [UnscopedRef]
    public ref HICON hFooterIcon
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return ref Anonymous2.hFooterIcon;
        }
    }

    [UnscopedRef]
    public ref char* pszFooterIcon
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return ref Anonymous2.pszFooterIcon;
        }
    }

    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public unsafe partial struct _Anonymous1_e__Union
    {
        [FieldOffset(0)]
        public HICON hMainIcon;

        [FieldOffset(0)]
        public char* pszMainIcon;
    }

    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public unsafe partial struct _Anonymous2_e__Union
    {
        [FieldOffset(0)]
        public HICON hFooterIcon;

        [FieldOffset(0)]
        public char* pszFooterIcon;
    }
}

public static unsafe partial class Windows
{
    [DllImport("comctl32", ExactSpelling = true)]
    public static extern HRESULT TaskDialogIndirect(TASKDIALOGCONFIG* pTaskConfig, int* pnButton, int* pnRadioButton, BOOL* pfVerificationFlagChecked);
}
