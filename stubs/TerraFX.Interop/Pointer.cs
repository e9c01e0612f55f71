// Stand-in for the TerraFX.Interop.Windows package, written by hand: the user32 pointer input
// functions of winuser.h that the generator (gen/gen.py) emits only where a file calls them
// (GetPointerType, GetPointerInfo, GetPointerInfoHistory, GetPointerPenInfoHistory; the pointer
// type is the POINTER_INPUT_TYPE value as the uint the generated POINTER_INFO holds), and the
// WM_POINTERACTIVATE answers PA_ACTIVATE and PA_NOACTIVATE.
#pragma warning disable CS1591

using System.Runtime.InteropServices;

namespace TerraFX.Interop.Windows;

public static unsafe partial class Windows
{
    /// <summary>GetPointerType, from user32 (winuser.h).</summary>
    [DllImport("user32", ExactSpelling = true)]
    public static extern BOOL GetPointerType(uint pointerId, uint* pointerType);

    /// <summary>GetPointerInfo, from user32 (winuser.h).</summary>
    [DllImport("user32", ExactSpelling = true)]
    public static extern BOOL GetPointerInfo(uint pointerId, POINTER_INFO* pointerInfo);

    /// <summary>GetPointerInfoHistory, from user32 (winuser.h).</summary>
    [DllImport("user32", ExactSpelling = true)]
    public static extern BOOL GetPointerInfoHistory(uint pointerId, uint* entriesCount, POINTER_INFO* pointerInfo);

    /// <summary>GetPointerPenInfoHistory, from user32 (winuser.h).</summary>
    [DllImport("user32", ExactSpelling = true)]
    public static extern BOOL GetPointerPenInfoHistory(uint pointerId, uint* entriesCount, POINTER_PEN_INFO* penInfo);

    /// <summary>PA_ACTIVATE (winuser.h): MA_ACTIVATE.</summary>
    public const int PA_ACTIVATE = 1;

    /// <summary>PA_NOACTIVATE (winuser.h): MA_NOACTIVATE.</summary>
    public const int PA_NOACTIVATE = 3;
}
